/*
 * Applies the saved music choice at scene start by setting the global listener volume to full or
 * to silent.
 */
using UnityEngine;

[System.Serializable]
public class SetMusic : MonoBehaviour {
	void Start () {
		if (GameManager.musicPlaying)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
	}
}
