/*
 * Downloads the high-score list and shows it in a scrolling label. Awake starts the request, and
 * Start's coroutine waits on it and replaces the placeholder with the response or an error text.
 * loadURL must run before getData, because getData yields whatever request the www field holds.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class HighScoreView : MonoBehaviour
{
	public GUISkin menuSkin;

	public Vector2 scrollPosition = Vector2.zero;

	public string highScoreText = "Loading HighScores...";

	public WWW www;
	
	public void  Awake()
	{
		loadURL();
	}
	
	public void  Start ()
	{
		StartCoroutine(getData());
	}
	
	public void  OnGUI ()
	{
		GUI.skin = menuSkin;
		GUI.Label(new Rect(Screen.width / 2 - 80, 100, 150, 100), "HighScores");
		
		scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2 - 295, 150, 590, Screen.height - 240), scrollPosition, new Rect(Screen.width/2 - 295, 0, 570, 2500));
		// The response is URL-unescaped before display, inside a fixed content area 2500 pixels
		// tall.
		GUI.Label(new Rect(Screen.width/2 - 295, 0, 570, 2500), WWW.UnEscapeURL(highScoreText));
		GUI.EndScrollView();
	}
	
	public void  loadURL()
	{
		www = new WWW("http://highscores.example/index.jsp");
	}

	public IEnumerator  getData ()
	{
		yield return www;
		if (www.error == null)
		{
			highScoreText = www.data;
		}
		else
		{
			highScoreText = "Internet connection error 666";
		}
	}
}
