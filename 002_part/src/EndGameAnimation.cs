/*
 * Plays the end-of-game sequence once another script sets playAnimation, then records the
 * high-score result and loads the Menu scene. Update steps through states: 0 lifts the object
 * while endGameCamera watches it, 1 flies it forward with explosions, and 2 polls GoToHighScores.
 */
using System;
using UnityEngine;
[Serializable]
public class EndGameAnimation : MonoBehaviour
{
    private float animationDuration = 0f;
    private bool endGame = false;
    public static bool playAnimation = false;
    private int state = 0;
    private string stringData = String.Empty;
    public WWW www;
    public void Start ()
    {
        endGame = false;
        animationDuration = 0f;
        playAnimation = false;
    }
    
    public void Update ()
    {
        if (playAnimation) {
            animationDuration += Time.deltaTime;
            ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).emit = true;
            if (GetComponent(typeof(BoxCollider))) {
                Destroy(gameObject.collider);
            }
            if (state == 0) {
                var position = transform.position;
                position.y += 4 * Time.deltaTime;
                transform.position = position;
                GameObject.FindWithTag("endGameCamera").transform.LookAt(transform);
                // After 5 s a gravity-free Rigidbody moves it forward at 20 units per second, and
                // state 1 runs in this same frame.
                if (animationDuration >= 5) {
                    gameObject.AddComponent(typeof(Rigidbody));
                    gameObject.rigidbody.useGravity = false;
                    gameObject.rigidbody.velocity = transform.forward * 20;
                    state = 1;
                }
            }
            if (state == 1) {
                rigidbody.velocity = rigidbody.velocity + transform.forward * 10 * Time.deltaTime;
                GameObject.Find("explosion").particleEmitter.emit = true;
                GameObject.FindWithTag("endGameCamera").transform.parent = transform;
                GameObject.FindWithTag("endGameCamera").transform.LookAt(Vector3.zero);
                ZombieScript.startExplode = true;
                // Time is counted from the start of the animation, so state 1 lasts about 15 s.
                if (animationDuration >= 20) {
                    state = 2;
                }
            }
            // endGame is never set in this class, so GoToHighScores is called every frame until
            // the level loads.
            if (state == 2 && !endGame) {
                GoToHighScores();
            }
        }
    }
    
    public void GetDataFromURL (string url)
    {
        www = new WWW(url);
    }
    
    public void GoToHighScores ()
    {
        ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter))).emit = false;
        var link = "http://scores.example/getMaxScore.jsp?level=";
        link = link + GameManager.difficultyLevel.ToString();
        // The first call starts the request, and later calls poll it until it is done.
        if (www == null) {
            GetDataFromURL(link);
        } else if (www.isDone) {
            if (www.error == null) {
                stringData = www.data;
                var highScore = UnityScript.Lang.UnityBuiltins.parseInt(stringData);
                var finalTime = ((ScoreUpdater)GameObject.Find("Score").GetComponent(typeof(ScoreUpdater))).GetFinalGameDuration();
                GameManager.finalGameDuration = UnityScript.Lang.UnityBuiltins.parseInt(finalTime);
                // A tie does not beat the score: highScore 120 with finalTime 150 gives state 1,
                // while 150 with 150 gives 2.
                if (highScore < finalTime) {
                    GameManager.highScoreState = 1;
                } else {
                    GameManager.highScoreState = 2;
                }
            }
            // On a request error no high-score state is set, but the menu still loads.
            playAnimation = false;
            Application.LoadLevel("Menu");
        }
    }
}
