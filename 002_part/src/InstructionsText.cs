/*
 * Fills the attached GUIText with the game instructions when Display is called, which MainMenuGUI
 * does after enabling the text. The first line is assigned and the rest appended, so repeated
 * calls replace the text rather than duplicate it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class InstructionsText : MonoBehaviour
{
	public void  Display ()
	{
		guiText.text = "You are trapped on a planet full of zombies.\n";
	    guiText.text = RuntimeServices.op_Addition(guiText.text, "To escape you need batteries for your spaceship,\n parked on the northpole.\n\n");
	    guiText.text = RuntimeServices.op_Addition(guiText.text, "Move with WASD or the arrow keys around the sphere.\n");
	    guiText.text = RuntimeServices.op_Addition(guiText.text, "Hold space when holding a flamthrower to shoot.\n");
	    guiText.text = RuntimeServices.op_Addition(guiText.text, "Need a break? Press 'P' to pause the game.\n");
	}
}
