/*
 * Controls one zombie. It wanders with random turns, chases the player on sight, slows to death
 * while burning, and is flung outward when the shared startExplode flag is raised. Update decides
 * sight from a facing test, a distance test and a raycast that must hit the player first;
 * FixedUpdate handles the burning. The static gameEnded and startExplode flags are shared by all
 * zombies and reset in each zombie's Start.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
[System.Serializable]
public class ZombieScript : MonoBehaviour {

	private GameObject playerObject = null;
	public AudioClip zombieSound1;
	public AudioClip zombieSound2;
	public AudioClip zombieDying;
	public float maxDistance = 60.0f;
	public float minDistance = 1.0f;
	public float movementSpeed = 10.0f;
	public static bool gameEnded = false;
	public static bool startExplode = false;
	private float movementTime = 0;
	private float currentRotation = 0;
	private int worldSphereRadiusSquared;
	private Renderer renderObject;
	public bool isOnFire = false;
	public float lastHit = 0;
	public int damage = 1;
	public float zombieDieSpeed = 0.1f;
	private bool isDead = false;
	private bool lastDeed = false;
	void Start () {
		gameEnded = false;
		startExplode = false;
		isDead = false;
		lastDeed = false;
		currentRotation = 0;
		movementTime = 0;
		playerObject = GameObject.FindWithTag("Player"); // Assumes the player is tagged with "Player".
		animation.wrapMode = WrapMode.Loop;
		// Determine which components are needed later.
		float worldSize = Globals.GetWorldSize();
		// Storing the radius squared lets the visibility test compare sqrMagnitude directly.
		worldSphereRadiusSquared = (int)(worldSize * worldSize);
		renderObject = (Renderer)GetComponentInChildren(typeof(Renderer));
	}
	void FixedUpdate(){
		if (isOnFire) {
			// Speed drops by zombieDieSpeed each physics step. From 10 at 0.1, it takes about 90
			// steps to fall below 1. Speed is then set to 0, so the death steps run only once.
			if (movementSpeed > 0) {
				if(movementSpeed >= 1)
					movementSpeed -= zombieDieSpeed;
				if (movementSpeed < 1) {
					movementSpeed = 0;
					animation.Play ("zombie_die", PlayMode.StopAll);
					animation.wrapMode = WrapMode.Once;
					audio.PlayOneShot (zombieDying);
					isDead = true;
					// With the rigidbody and collider removed, the body no longer moves or touches
					// the player, and Update skips it because isDead is set.
					Destroy(gameObject.rigidbody);
					Destroy(gameObject.collider);
				}
			}
		}
	}
	void Update () {
		if (!gameEnded && !isDead) {
			var distSquared = maxDistance*maxDistance;
			
			var toPlayer = playerObject.transform.localPosition - transform.localPosition;
			var facingDirection = transform.TransformDirection(Vector3.forward);
			var dotProduct = Vector3.Dot(toPlayer, facingDirection);
			// A positive dot product means the player lies in the half-space in front of the
			// zombie.
			var canSee = (dotProduct > 0); // Okay, so he doesn't have eyes in the back of his head.
			var close = (toPlayer.sqrMagnitude < distSquared);
			// The renderer is hidden once the player is farther away than the world radius.
			var visible = (toPlayer.sqrMagnitude < worldSphereRadiusSquared);
			renderObject.enabled = visible;
			
			var chase = false;
			if (canSee) {
				if (close) {
					// Test for raycast.
					RaycastHit hit = new RaycastHit();
					// Chasing requires the first hit within maxDistance to be the player, so
					// anything in between blocks sight.
					if (Physics.Raycast(transform.position, toPlayer, out hit, maxDistance) && (hit.collider.gameObject == playerObject)) {
						Debug.DrawRay(transform.localPosition, toPlayer, Color.white);
						chase = true;
					} else {
						Debug.DrawRay(transform.localPosition, toPlayer, Color.red);
					}
				}
			}
			
			facingDirection.Normalize();
			// The zombie always moves along its facing at movementSpeed. Chasing only changes
			// which way it faces.
			rigidbody.velocity = facingDirection * movementSpeed;
			if (chase) {
				// The integer Range returns 0 or 1, so each groan is picked half the time.
				if (Random.Range(0,2) == 0)
					audio.clip = zombieSound1;
				else
					audio.clip = zombieSound2;
				if (!audio.isPlaying)
					audio.Play();
				//No rotation if chasing the player
				transform.LookAt(playerObject.transform.localPosition, transform.localPosition);
				movementTime = 0;
			} else {
				if (audio.isPlaying)
					audio.Stop();
				if (currentRotation != 0) {
					transform.RotateAround(transform.localPosition, transform.TransformDirection(Vector3.up), (currentRotation * Time.deltaTime));
				}
				movementTime += Time.deltaTime;
				// After each second of wandering, a new turn rate in degrees per second is drawn:
				// 10% each for -30, 30, -60 and 60; 10% uniform between -90 and 90; 5% for 180;
				// and otherwise straight ahead.
				if (movementTime > 1.0) {
					
					var x = Random.value;
					if (x < 0.1)
						currentRotation = -30;
					else if (x < 0.2)
						currentRotation = 30;
					else if (x < 0.3)
						currentRotation = -60;
					else if (x < 0.4)
						currentRotation = 60;
					else if (x < 0.5)
						currentRotation = Random.value*180-90;
					else if (x > 0.95)
						currentRotation = 180;
					else
						currentRotation = 0;
					movementTime = 0;
				}
			}
		}

		// lastDeed makes the outward push apply at most once per zombie.
		if (startExplode && !lastDeed) {
			// A dead zombie has no rigidbody, so it gets no push but is still marked as handled.
			if (rigidbody){
				// Velocity points away from the world centre at 100, plus a random offset of
				// length up to 50.
				rigidbody.velocity = transform.position.normalized * 100.0f + Random.insideUnitSphere * 50.0f;
				Destroy (gameObject.GetComponent(typeof(AdjustCharacterPosition)));
			}
			lastDeed = true;
		}
	}
}
