/*
 * Handles the player's pickups and zombie contact by writing to static fields of other scripts and
 * raising their hasToUpdate flags. Trigger entries restore health or fuel, count down fuel cells,
 * or end the game at the spaceship once no cells remain. A pickup is destroyed only when it was
 * actually applied. Steady contact with a zombie deals that zombie's damage at most once a second,
 * timed by the zombie's own lastHit.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
[System.Serializable]
public class PlayerCollisions : MonoBehaviour {

	public AudioClip itemCollect;
	public AudioClip hurtSound;
	public AudioClip zombieAttack;
	public AudioClip spaceShipTakeOff;
	public int healthPackValue = 25;
	public float lastHit = 0;
	public Transform bloodFab;

	void Start() {
		int diff = GameManager.difficultyLevel;
		
		// Easier levels give larger packs: level 0 gives 100, level 1 gives 50, and any other
		// value gives 25.
		if (diff == 0)
			healthPackValue = 100;
		else if (diff == 1)
			healthPackValue = 50;
		else
			healthPackValue = 25;
	}
	//Collect and destroy the item
	void OnTriggerEnter(Collider collisionInfo){
		if (collisionInfo.gameObject.tag == "healthPack"){
			// A pack touched at full health is left in the world for later.
			if (AdjustHealthBar.healthPoints != 100){
				// Below 75 the pack value is added and capped at 100; from 75 up, health jumps
				// straight to 100. For example, 60 with a 25 pack gives 85.
				if( AdjustHealthBar.healthPoints < 75){
					AdjustHealthBar.healthPoints = Mathf.Min(AdjustHealthBar.healthPoints + healthPackValue, 100);
				} else AdjustHealthBar.healthPoints = 100;
				
				AdjustHealthBar.hasToUpdate = true;
				audio.PlayOneShot(itemCollect);
				Destroy (collisionInfo.gameObject);
			}
		}
		if (collisionInfo.gameObject.tag == "flameThrower"){
			if (AdjustFuelLevel.fuelCharge != 100){
				
				AdjustFuelLevel.fuelCharge = 100;
				
				AdjustFuelLevel.hasToUpdate = true;
				
				audio.PlayOneShot(itemCollect);
				Destroy (collisionInfo.gameObject);
			}
		}
		if (collisionInfo.gameObject.tag == "fuelCell") {
			// Once the count reaches 0, further cells are not collected and stay in the world.
			if (FuelCellsUpdater.fuelCellsToCollect != 0){
				FuelCellsUpdater.fuelCellsToCollect--;
				
				FuelCellsUpdater.hasToUpdate = true;
				
				audio.PlayOneShot(itemCollect);
				Destroy (collisionInfo.gameObject);
			}
		}
		if (collisionInfo.gameObject.tag == "spaceShip") {
			if (FuelCellsUpdater.fuelCellsToCollect == 0) {
				transform.Find("player/Sphere").renderer.enabled = false;
				PlayerMovement.gameEnded = true;
				ZombieScript.gameEnded = true;
				ScoreUpdater.stopTime = true;
				// Removing the collider stops further triggers and zombie contacts after the
				// escape.
				Destroy(gameObject.collider);
				GameObject.FindWithTag("endGameCamera").camera.enabled = true;
				GameObject.Find("Main Camera").camera.enabled = false;
				EndGameAnimation.playAnimation = true;
				audio.PlayOneShot(spaceShipTakeOff);
				DynamicTextMessages.message = "You escaped the planet!";
				DynamicTextMessages.textOn = true;
			} else {
				// The message shows how many cells are still missing, such as 3 when three remain.
				DynamicTextMessages.message = "You have to collect " + FuelCellsUpdater.fuelCellsToCollect + " more batteries to activate the ship!";
				DynamicTextMessages.textOn = true;
			}
		}
	}
	void OnCollisionStay(Collision collisionInfo){
		if (collisionInfo.gameObject.tag == "zombie") {
			if(AdjustHealthBar.healthPoints > -1){
				ZombieScript zombie = (ZombieScript)collisionInfo.gameObject.GetComponent(typeof(ZombieScript));
				// The cooldown is stored on the zombie, so each zombie hits on its own one-second
				// timer, and two zombies can both hit in the same frame.
				if (Time.time - zombie.lastHit > 1){
					audio.PlayOneShot(zombieAttack);
					zombie.gameObject.animation.Play("zombie_attack");
					AdjustHealthBar.healthPoints -= zombie.damage;
					AdjustHealthBar.hasToUpdate = true;
					var bloodExplosion = (Transform)Instantiate(bloodFab, gameObject.transform.position, gameObject.transform.rotation);
					// The blood effect is removed 30 seconds after it spawns.
					Destroy(bloodExplosion.gameObject, 30);
					zombie.lastHit = Time.time;
					audio.PlayOneShot(hurtSound);
				}
			}
		}
	}
}
