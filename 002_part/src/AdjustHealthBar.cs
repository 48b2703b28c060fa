/*
 * Draws a health icon and raises the Main Camera's audio pitch as the static healthPoints falls,
 * and starts the game-over sequence when an update finds health at zero or below. GameOver plays
 * the dying sound, stops the player and the score timer, shows two messages through
 * DynamicTextMessages, starts an Upload of the result, and loads the Menu scene.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
[RequireComponent(typeof(AudioSource))]
public class AdjustHealthBar : MonoBehaviour
{
    public Texture2D health1tex;
    public Texture2D health2tex;
    public Texture2D health3tex;
    public Texture2D health4tex;
    public Texture2D health0tex;
    private Texture2D texture;
    public AudioClip dyingSound;
    /// <summary>
    /// Only the sound is guarded, so a repeated GameOver still runs all of its other steps.
    /// </summary>
    private bool deathSoundPlayed = false;
    public static int healthPoints = 100;
    public static bool hasToUpdate = false;
    private int decrease = 1;
    private GUIStyle myStyle;
    public void Start ()
    {
        healthPoints = 100;
        hasToUpdate = false;
        deathSoundPlayed = false;
        decrease = 1;
        myStyle = new GUIStyle();
    }
    
    public void OnGUI ()
    {
        GUILayout.BeginArea(new Rect(10, 15, 128, 128));
        GUI.Box(new Rect(0, 0, 96, 96),texture, myStyle);
        GUILayout.EndArea();
    }
    
    public void Update ()
    {
        // At 0 or below this branch runs only when an update is asked for, and each update clears
        // the flag, so GameOver is not started again every frame.
        if (healthPoints > 0 || hasToUpdate) {
            // Health is checked in quarter bands: 60 points selects health2tex and pitch 1.01, and
            // each lower band adds 0.01.
            if (healthPoints > 75) {
                texture = health1tex;
                ((AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource))).pitch = 1f;
            } else if (healthPoints > 50) {
                texture = health2tex;
                ((AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource))).pitch = 1.01f;
            } else if (healthPoints > 25) {
                texture = health3tex;
                ((AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource))).pitch = 1.02f;
            } else if (healthPoints > 0) {
                texture = health4tex;
                ((AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource))).pitch = 1.03f;
            } else {
                texture = health0tex;
                StartCoroutine(GameOver());
            }
            hasToUpdate = false;
        }
    }
    
    public IEnumerator GameOver ()
    {
        if (!deathSoundPlayed) {
            audio.PlayOneShot(dyingSound);
            deathSoundPlayed = true;
        }
        var playerGO = GameObject.Find("PlayerGroup");
        Destroy(playerGO.rigidbody);
        ((PlayerMovement)playerGO.GetComponent(typeof(PlayerMovement))).enabled = false;
        ScoreUpdater.stopTime = true;
        var finalTime = ((ScoreUpdater)GameObject.Find("Score").GetComponent(typeof(ScoreUpdater))).GetFinalGameDuration();
        DynamicTextMessages.textOn = true;
        DynamicTextMessages.message = "The zombies ate your brains!";
        // DynamicTextMessages hides its text five seconds after textOn is set, so the second
        // message shows for only about two of these three seconds.
        yield return new WaitForSeconds(3);
        DynamicTextMessages.message = "Game Over";
        yield return new WaitForSeconds(3);
        GameManager.highScoreState = 1;
        var levelFile = "http://scores.example/addGameStat.jsp?seconds=";
        // The duration goes through parseInt before it joins the query, followed by the difficulty
        // level and a fixed won value of 0.
        levelFile = levelFile + UnityScript.Lang.UnityBuiltins.parseInt(finalTime).ToString();
        levelFile = levelFile + "&level=";
        levelFile = levelFile + GameManager.difficultyLevel.ToString();
        levelFile = levelFile + "&won=0";
        StartCoroutine(Upload(levelFile));
        // Upload is started but not awaited, so the scene change follows at once without waiting
        // for the request.
        Application.LoadLevel("Menu");
    }
    
    public IEnumerator Upload (string url)
    {
        // The request is only waited for; its response and any error are never read.
        var www = new WWW(url);
        yield return www;
    }
}
