// The example's sdk scene, as the Unity inspector would set it up.
using UnityEngine;

public static partial class Scenes
{
	// One GameObject with solvoBex and the three example screens.
	public static GameObject Sdk(string key, string user, string password)
	{
		GameObject go = new GameObject("solvoBex");
		solvoBex sdk = go.AddComponent<solvoBex>();
		sdk.developerKey = key;
		sdk.testUsername = user;
		sdk.testPassword = password;
		sdk.log = true;
		sdk.enableConsole = true;
		go.AddComponent<drLeaderboardExample>();
		go.AddComponent<drPlayerPrefsExample>();
		go.AddComponent<drUserExample>();
		return go;
	}
}
