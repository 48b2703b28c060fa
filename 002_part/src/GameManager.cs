/*
 * Holds game-wide settings in static fields and keeps one Game Manager alive across scene loads;
 * MainMenuGUI reads highScoreState (0, 1 or 2) to choose a panel.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	public static int difficultyLevel = 1;

	public static int highScoreState = 0;

	public static int finalGameDuration = 0;

    public static bool musicPlaying = true;

	private static bool fullscreened = false;
	
	public void Awake()
	{
		// If more than one GameManager exists, the one running Awake destroys its own object.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(FindObjectsOfType(typeof(GameManager)), "Length"), 1)))
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(this);
	}
}
