/*
 * Draws a Back button that returns to the main menu. It disables this script and the instructions,
 * credits and high-score views, blanks both texts, resets highScoreState and re-enables
 * MainMenuGUI.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(AudioSource))]
public class BackButtonGUI : MonoBehaviour
{
    public AudioClip menuSound;
    public GUISkin menuSkin;
    public float areaWidth;
    public float areaHeight;
    public void OnGUI ()
    {
        GUI.skin = menuSkin;
        // Centres the area at 22% of the width and about 91% of the height; with a 1000-pixel
        // screen and areaWidth 200, x is 120.
        var upperLeftX = Screen.width * 0.22f - areaWidth * 0.5f;
        var upperLeftY = Screen.height / 1.1f - areaHeight / 2;
        GUILayout.BeginArea(new Rect(upperLeftX, upperLeftY, areaWidth, areaHeight));
        if (GUILayout.Button("Back")) {
            enabled = false;
            ((InstructionsText)GameObject.Find("Instructions Text").GetComponent(typeof(InstructionsText))).enabled = false;
            ((GUIText)GameObject.Find("Instructions Text").GetComponent(typeof(GUIText))).text = " ";
            ((CreditsText)GameObject.Find("Credits Text").GetComponent(typeof(CreditsText))).enabled = false;
            ((GUIText)GameObject.Find("Credits Text").GetComponent(typeof(GUIText))).text = " ";
            ((HighScoreView)GameObject.Find("HighScores").GetComponent(typeof(HighScoreView))).enabled = false;
            GameManager.highScoreState = 0;
            ((MainMenuGUI)GameObject.Find("Menu").GetComponent(typeof(MainMenuGUI))).enabled = true;
        }
        GUILayout.EndArea();
    }
    
    public IEnumerator OpenLevel (string level)
    {
        // The sound starts before the wait, so it is heard before the scene changes.
        audio.PlayOneShot(menuSound);
        yield return new WaitForSeconds(0.35f);
        Application.LoadLevel(level);
    }
}
