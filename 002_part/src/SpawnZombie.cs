/*
 * Spawns zombies at hidden marker positions, one per frame, until a shared counter reaches
 * maxNumberOfZombies. Start records the positions of objects tagged zombieSpawn and hides their
 * renderers, and Update picks one of them at random.
 */
using UnityEngine;

[System.Serializable]
public class SpawnZombie : MonoBehaviour {

	public GameObject zombiePrefab;
	public int maxNumberOfZombies = 50;
	/// <summary>
	/// Static, so all spawners share one count, and the value outlives a scene load until Start
	/// resets it.
	/// </summary>
	public static int currentNumberOfZombies = 0;

	private Vector3[] spawnPoints;
	private int numberOfSpawnPoints = 0;

	void Start () {
		int i = 0;
		currentNumberOfZombies = 0;
		numberOfSpawnPoints = transform.childCount;
		spawnPoints = new Vector3[numberOfSpawnPoints];
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("zombieSpawn");
		foreach (GameObject spawn in spawns) {
			spawnPoints[i] = spawn.transform.position;
			spawn.renderer.enabled = false;
			i++;
		}
	}
	void Update () {
		if ( maxNumberOfZombies > currentNumberOfZombies) {
			// The integer Range excludes its upper bound, so indices run from 0 to
			// numberOfSpawnPoints minus 1.
			int i = Random.Range(0, numberOfSpawnPoints);
			var spawn = spawnPoints[i];
			Instantiate(zombiePrefab, spawn, Quaternion.Euler(0,0,0));
			currentNumberOfZombies++;
		}
	}
}
