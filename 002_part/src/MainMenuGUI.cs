/*
 * Draws the main menu in a centered area and routes between menu panels. On each GUI pass it reads
 * highScoreState from the Game Manager: 0 shows the menu buttons, 1 jumps to the high-score list,
 * and 2 jumps to the name-entry form. Each route disables this component so the menu stops
 * drawing, and enables the target panel's components. Buttons also play the menu sound.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class MainMenuGUI : MonoBehaviour
{
	public AudioClip menuSound;

	public GUISkin menuSkin;

	public float areaWidth;

	public float areaHeight;
	
	public void  Start ()
	{
	}
	
	public void  OnGUI ()
	{
		// The three state checks are separate ifs, but no button changes highScoreState, so at
		// most one block runs per pass.
		object gameManager = GameObject.Find("Game Manager").GetComponent(typeof(GameManager));
		GUI.skin = menuSkin;
		
		// Menu Area
		float upperLeftX = Screen.width*0.5f - areaWidth*0.5f;
		// For example, an 800 by 600 screen with a 200 by 300 area puts the corner at (300, 150).
		float upperLeftY = Screen.height*0.5f - areaHeight*0.5f;
		GUILayout.BeginArea(new Rect(upperLeftX, upperLeftY, areaWidth, areaHeight));
		
		// MAIN MENU //
		if(RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(gameManager, "highScoreState"), 0))
		{
			// Play Game button
			if (GUILayout.Button("Play Game"))
			{
				audio.PlayOneShot(menuSound);
				enabled = false;
				RuntimeServices.SetProperty(GameObject.Find("Difficulty Level").GetComponent(typeof(DifficultyLevelGUI)), "enabled", true);
			}
			
			if (GUILayout.Button("Instructions"))
			{
				audio.PlayOneShot(menuSound);
				enabled = false;
				RuntimeServices.SetProperty(GameObject.Find("Instructions Back Button").GetComponent(typeof(BackButtonGUI)), "enabled", true);
				RuntimeServices.SetProperty(GameObject.Find("Instructions Text").GetComponent(typeof(GUIText)), "enabled", true);
				// The GUIText is enabled first and then Display writes the instructions into it;
				// the credits button follows the same pattern.
				UnityRuntimeServices.Invoke(GameObject.Find("Instructions Text").GetComponent(typeof(InstructionsText)), "Display", new  object[] {  }, typeof(MonoBehaviour));
			}
			
			if (GUILayout.Button("Credits"))
			{
				audio.PlayOneShot(menuSound);
				enabled = false;
				RuntimeServices.SetProperty(GameObject.Find("Credits Back Button").GetComponent(typeof(BackButtonGUI)), "enabled", true);
				RuntimeServices.SetProperty(GameObject.Find("Credits Text").GetComponent(typeof(GUIText)), "enabled", true);
				UnityRuntimeServices.Invoke(GameObject.Find("Credits Text").GetComponent(typeof(CreditsText)), "Display", new  object[] {  }, typeof(MonoBehaviour));
			}
			
			// Lists the HighScores
			if (GUILayout.Button("HighScores"))
			{
				audio.PlayOneShot(menuSound);
				enabled = false;
				RuntimeServices.SetProperty(GameObject.Find("HighScores Back Button").GetComponent(typeof(BackButtonGUI)), "enabled", true);
				RuntimeServices.SetProperty(GameObject.Find("HighScores").GetComponent(typeof(HighScoreView)), "enabled", true);
			}
			
			// Determines if not on Web then show's the Quit button
			if (!(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer))
			{
				if( GUILayout.Button("Quit"))
				{
					Application.Quit();
				}
			}
		}
		
		// HighScores
		if(RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(gameManager, "highScoreState"), 1))
		{
			// State 1 is set by HighScoresSubmit on Submit, and the menu then hands over to the
			// list without a click.
			enabled = false;
			RuntimeServices.SetProperty(GameObject.Find("HighScores Back Button").GetComponent(typeof(BackButtonGUI)), "enabled", true);
			RuntimeServices.SetProperty(GameObject.Find("HighScores").GetComponent(typeof(HighScoreView)), "enabled", true);
		}
		
		//Submit HighScore
		if(RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(gameManager, "highScoreState"), 2))
		{
			// State 2 hands over to the name-entry form on the Submit HighScore object.
			enabled = false;
			RuntimeServices.SetProperty(GameObject.Find("Submit HighScore").GetComponent(typeof(HighScoresSubmit)), "enabled", true);
		}

		GUILayout.EndArea();
	}
}
