/*
 * Moves the player over a sphere around the world origin and runs the flamethrower, working
 * through the AdjustCharacterPosition component on the same object. Update switches the camera
 * zoom with P. FixedUpdate moves the player only while the camera is fully zoomed in; otherwise it
 * stops the body, eases the focus down and shuts off the flame. gameEnded is static, so a single
 * flag stops every instance.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
[System.Serializable]
public class PlayerMovement : MonoBehaviour {
	public float speed = 1;
	public float rotationSpeed = 1;
	public AudioClip flameThrowerSound;
	public static bool gameEnded = false;
	public float maxFocus = 0;
	public float minFocus = 0;
	public float focusSpeed = 0.1f;
	public bool hasMoved = false;
	private float flameThrowerDepletionSpeed;

	void Start () {
		gameEnded = false;
		audio.clip = flameThrowerSound;
		hasMoved = false;
		var diff = GameManager.difficultyLevel;

		// Fuel burned per second of firing is 5, 10 or 15 by difficulty. At 10, a full charge of
		// 100 lasts 10 seconds.
		if (diff == 0)
			flameThrowerDepletionSpeed = 5;
		else if (diff == 1)
			flameThrowerDepletionSpeed = 10;
		else
			flameThrowerDepletionSpeed = 15;
	}

	void Update(){
		var camScript = (AdjustCharacterPosition)GetComponent (typeof(AdjustCharacterPosition));
		if (Input.GetKeyUp (KeyCode.P)) {
			// The test uses exact equality, so a press while a zoom is still moving between the
			// limits does nothing.
			if (camScript.cameraDistance == camScript.minCamDistance){
				camScript.zoomingOut = true;
				camScript.zoomingIn = false;
			} else if (camScript.cameraDistance == camScript.maxCamDistance){
				camScript.zoomingOut = false;
				camScript.zoomingIn = true;
			}
		}
	}

	void FixedUpdate () {
		if (!gameEnded) {
			var camScript = (AdjustCharacterPosition)GetComponent (typeof(AdjustCharacterPosition));
			if (camScript.cameraDistance == camScript.minCamDistance) { //Only move the player when the camera is zoomed-in
				//Make variables to store the inputs
				var translation = Input.GetAxis ("Horizontal");
				var depth = Input.GetAxis ("Vertical");
				
				// The axis runs from the origin through the player's position, so horizontal input
				// turns the player in place on the sphere's surface.
				transform.RotateAround (Vector3.zero, transform.position.normalized, Time.deltaTime * rotationSpeed * translation); //Rotate
				// Velocity is set, not added, so releasing Vertical stops forward motion at once.
				GetComponent<Rigidbody>().velocity = transform.forward * depth * speed; //Move
				// Focus moves by focusSpeed each physics step: toward maxFocus while moving and
				// toward minFocus while standing still.
				if (depth == 0){
					camScript.cameraFocus -= focusSpeed;
					camScript.cameraFocus = Mathf.Max (camScript.cameraFocus, minFocus);
				} else {
					camScript.cameraFocus += focusSpeed;
					camScript.cameraFocus = Mathf.Min (camScript.cameraFocus, maxFocus);
					hasMoved = true;
				}
				if (Input.GetKey (KeyCode.Space)) {
					if (AdjustFuelLevel.fuelCharge > 0) {
						GetComponentInChildren<ParticleEmitter>().emit = true;
						// The drain is scaled by deltaTime, so the rate is per second of holding
						// Space. Fuel can dip a little below 0 before the next step shuts the
						// flame off.
						AdjustFuelLevel.fuelCharge -= flameThrowerDepletionSpeed * Time.deltaTime;
						AdjustFuelLevel.hasToUpdate = true;
						if (!audio.isPlaying)
							audio.Play ();
					} else { //Shut off the flame thrower when fuel is depleted
						GetComponentInChildren<ParticleEmitter>().emit = false;
						if (audio.isPlaying)
							audio.Stop ();
					}
				} else {
					GetComponentInChildren<ParticleEmitter>().emit = false;
					if (audio.isPlaying)
						audio.Stop ();
				}
			} else {
				// While zoomed out the player is frozen and the flame is off, and focus still
				// eases back toward minFocus.
				camScript.cameraFocus -= focusSpeed;
				camScript.cameraFocus = Mathf.Max (camScript.cameraFocus, minFocus);
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponentInChildren<ParticleEmitter>().emit = false;
				if (audio.isPlaying)
					audio.Stop ();
			}
		}
	}
}
