/*
 * Collects a player name and sends the finished game to the high-score server. Pressing Submit
 * builds a score request from the name, game duration and difficulty, sets highScoreState to 1,
 * and starts that upload plus a game-stat upload. It also starts a coroutine that refetches the
 * list through HighScoreView. Finally it disables itself and enables the high-score view and its
 * back button.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class HighScoresSubmit : MonoBehaviour
{
	public AudioClip menuSound;

	public GUISkin menuSkin;

	public float areaWidth;

	public float areaHeight;

	private string textFieldString = String.Empty;

	private WWW www;
	
	public void  Start ()
	{
		textFieldString = String.Empty;
	}
	
	public void  OnGUI ()
	{
		GUI.skin = menuSkin;
		
		// The box is half the screen wide and centered, so a 1024-pixel screen gives x 256 and
		// width 512.
		float upperLeftX = Screen.width*0.5f - Screen.width * 0.25f;
		float upperLeftY = Screen.height*0.3f;
        
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
		GUI.Box(new Rect(upperLeftX, upperLeftY, Screen.width - Screen.width/2, 250), new GUIContent("New HighScore"));
        GUI.Label (new Rect(upperLeftX, upperLeftY + 50, Screen.width - Screen.width/2, 50), "Enter Name");
        // Names are capped at 20 characters.
        textFieldString = GUI.TextField(new Rect(upperLeftX, upperLeftY + 100, Screen.width - Screen.width/2, 50), textFieldString, 20);
        
		if(GUI.Button(new Rect(upperLeftX + Screen.width * 0.25f - 50, upperLeftY + 200, 100, 30), "Submit"))
		{
			string url = "http://highscores.example/addhighscore.jsp?name=";
			if(textFieldString.Length == 0)
			{
				textFieldString = "Guest";
			}
			
		    // The name is URL-escaped so characters such as spaces or & cannot break the query
		    // string.
		    url = RuntimeServices.op_Addition(url, WWW.EscapeURL(textFieldString));
			url = RuntimeServices.op_Addition(url, "&seconds=");
			// The value of finalGameDuration goes through parseInt before it is appended as the
			// seconds value.
			url = ((string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", url, RuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new  object[] { RuntimeServices.GetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "finalGameDuration") })), typeof(string)));
			url = RuntimeServices.op_Addition(url, "&level=");
			url = ((string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", url, RuntimeServices.GetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "difficultyLevel")), typeof(string)));	
			// State 1 makes MainMenuGUI open the high-score list instead of the main menu.
			RuntimeServices.SetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "highScoreState", 1);
			
			// Both uploads share the www field, so the score upload is kept for the reload to wait on.
			Coroutine scoreUpload = StartCoroutine(Upload(url));
			
			url = "http://highscores.example/addGameStat.jsp?seconds=";
			url = ((string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", url, RuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new  object[] { RuntimeServices.GetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "finalGameDuration") })), typeof(string)));
			url = RuntimeServices.op_Addition(url, "&level=");
			url = ((string)Boo.Lang.Runtime.RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", url, RuntimeServices.GetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "difficultyLevel")), typeof(string)));
			url = RuntimeServices.op_Addition(url, "&won=1");
			// StartCoroutine runs Upload up to its first yield at once, so this call replaces www
			// with the stat request before reloadHighScore starts.
			StartCoroutine(Upload(url));
			
			// This waits on the score upload and the stat upload before fetching the list again.
			StartCoroutine(reloadHighScore(scoreUpload));
			
			// Disabling this component stops OnGUI from drawing the form, while the coroutines
			// already started keep running.
			enabled = false;
			RuntimeServices.SetProperty(GameObject.Find("HighScores Back Button").GetComponent(typeof(BackButtonGUI)), "enabled", true);
			RuntimeServices.SetProperty(GameObject.Find("HighScores").GetComponent(typeof(HighScoreView)), "enabled", true);
		}
		GUILayout.EndArea();
	}

	public IEnumerator  Upload (object url)
	{
		// The url parameter is object-typed and is coerced to string here.
		www = new WWW(((string)Boo.Lang.Runtime.RuntimeServices.Coerce(url, typeof(string))));
		yield return www;
	}

	public IEnumerator  reloadHighScore (Coroutine scoreUpload)
	{
		yield return scoreUpload;
		yield return www;
		UnityRuntimeServices.Invoke(GameObject.Find("HighScores").GetComponent(typeof(HighScoreView)), "loadURL", new  object[] {  }, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(GameObject.Find("HighScores").GetComponent(typeof(HighScoreView)), "getData", new  object[] {  }, typeof(MonoBehaviour));
	}
}
