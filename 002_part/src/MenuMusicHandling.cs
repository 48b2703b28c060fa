/*
 * Draws a 32-pixel toggle button near the bottom-right corner that turns the main camera's audio
 * on or off and stores the choice in GameManager.musicPlaying. Start picks the first icon from
 * that flag. After that, OnGUI treats the current icon as the state and keeps playback in line
 * with it on every GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class MenuMusicHandling : MonoBehaviour {

	public Texture2D iconOff;
	public Texture2D iconOn;
	private Texture2D icon;
	private GUIStyle myStyle;

	void Start () {
		myStyle = new GUIStyle();
		if (GameManager.musicPlaying == true)
			icon = iconOn;
		else
			icon = iconOff;
	}

	void OnGUI () {
		// The area starts 50 pixels in from the right edge and 45 pixels up from the bottom edge.
		GUILayout.BeginArea( new Rect(Screen.width-50, Screen.height-45,32,32));
		if (icon == iconOff)
		{
			// This runs on every GUI call, so audio started elsewhere is stopped again while the
			// icon shows off.
			if (GameObject.Find ("Main Camera").audio.isPlaying)
				GameObject.Find ("Main Camera").audio.Stop ();
			if ( GUILayout.Button( iconOff, myStyle ) )
			{
				if (!GameObject.Find ("Main Camera").audio.isPlaying)
					GameObject.Find ("Main Camera").audio.Play ();
				icon = iconOn; 
				GameManager.musicPlaying = true;
			}
		}
		// else: a click above changes the icon, and this frame must still draw just one button.
		else if (icon == iconOn) 
		{
			if (!GameObject.Find ("Main Camera").audio.isPlaying)
				GameObject.Find ("Main Camera").audio.Play ();
			if ( GUILayout.Button( iconOn, myStyle ) )
			{
				if (GameObject.Find ("Main Camera").audio.isPlaying)
					GameObject.Find ("Main Camera").audio.Stop ();
				icon = iconOff; 
				GameManager.musicPlaying = false;
			}
		}
		GUILayout.EndArea();
	}
}
