/*
 * When flamethrower particles hit an object tagged zombie, sets it alight by starting its child
 * emitter and setting the isOnFire flag that ZombieScript uses to slow and kill it.
 */
using UnityEngine;

[System.Serializable]
public class ZombieIsHit : MonoBehaviour {

	void OnParticleCollision (GameObject other) {
		if (other.tag == "zombie") {
			((ParticleEmitter)other.GetComponentInChildren (typeof(ParticleEmitter))).emit = true;
			((ZombieScript)other.GetComponent (typeof(ZombieScript))).isOnFire = true;
		}
	}
}
