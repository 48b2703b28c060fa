using UnityEngine;

[System.Serializable]
public class ScoreUpdater : MonoBehaviour {

	public bool timer = true; //if false, then we show a score instead of time
	private float score=0;
	private int roundedScore=0;
	private int minutes=0;
	private int seconds=0;
	private double time=0;
	public static bool stopTime = false;

	//Initialize vars
	void Start () {
		score=0;
		minutes=0;
		seconds=0;
		time=0;
		roundedScore=0;
		stopTime = false;
	}

	//Increase the score (time)
	void Update () {
		if (!timer) {
			// Score grows by 0.3 a second of game time.
			score += Time.deltaTime*0.3f;
			roundedScore = (int)score;
			guiText.text = "" + roundedScore;
		} else {
			if(!stopTime)
				time += Time.deltaTime;
			// Shown as mm:ss, e.g. 125 seconds gives "02:05"; minutes past 99 just grow to more
			// digits.
			minutes = (int)(time / 60);
			seconds = (int)(time % 60);
			guiText.text = "";
			if (minutes < 10) guiText.text += "0";
			if (seconds < 10) guiText.text += minutes + ":0" + seconds;
			else guiText.text += minutes + ":" + seconds;
		}
	}
	
	public double GetFinalGameDuration(){
		return time;
	}

}
