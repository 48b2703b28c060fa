/*
 * Shows three centred buttons for Easy, Medium and Hard that set GameManager.difficultyLevel to 0,
 * 1 or 2. Each one plays a click and then loads MainScene after a short delay through OpenLevel.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(AudioSource))]
public class DifficultyLevelGUI : MonoBehaviour
{
    public AudioClip menuSound;
    public GUISkin menuSkin;
    public float areaWidth;
    public float areaHeight;
    public void OnGUI ()
    {
        GUI.skin = menuSkin;
        // Centres the area: on an 800-pixel screen with areaWidth 200, x is 300.
        var middleX = Screen.width * 0.5f - areaWidth * 0.5f;
        var middleY = Screen.height * 0.5f - areaHeight * 0.5f;
        GUILayout.BeginArea(new Rect(middleX, middleY, areaWidth, areaHeight));
        if (GUILayout.Button("Easy")) {
            // The click sound plays here, once.
            audio.PlayOneShot(menuSound);
            GameManager.difficultyLevel = 0;
            StartCoroutine(OpenLevel("MainScene"));
        }
        if (GUILayout.Button("Medium")) {
            audio.PlayOneShot(menuSound);
            GameManager.difficultyLevel = 1;
            StartCoroutine(OpenLevel("MainScene"));
        }
        if (GUILayout.Button("Hard")) {
            audio.PlayOneShot(menuSound);
            GameManager.difficultyLevel = 2;
            StartCoroutine(OpenLevel("MainScene"));
        }
        GUILayout.EndArea();
    }
    
    public IEnumerator OpenLevel (string level)
    {
        // The 0.1 s wait lets the click, already started by the caller, begin before the scene is
        // replaced.
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(level);
    }
}
