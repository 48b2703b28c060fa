/*
 * Draws a 32-pixel icon button near the bottom-right corner that flips Screen.fullScreen when
 * clicked, showing iconWin while fullscreen and iconFull otherwise. DontDestroyOnLoad keeps it
 * across scenes, and the empty GUIStyle draws only the texture.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class MenuFullscreenHandling : MonoBehaviour
{
	public Texture2D iconFull;

	public Texture2D iconWin;
	
	private GUIStyle myStyle;
	
	public void  Start ()
	{
		myStyle = new GUIStyle();
		DontDestroyOnLoad(this);
	}

	public void  OnGUI ()
	{
		GUILayout.BeginArea(new Rect(Screen.width - 100, Screen.height - 45, 32, 32));
		Texture2D icon = null;
		if(Screen.fullScreen) {
			icon = iconWin;
		} else {
			icon = iconFull;
		}
		if(GUILayout.Button(icon, myStyle)) {
			if(!Screen.fullScreen) {
				Screen.fullScreen = true;
			} else {
				Screen.fullScreen = false;
			}
		}
		GUILayout.EndArea();
	}
}
