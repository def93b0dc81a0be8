using UnityEngine;

/// <summary>
/// Flies forward, steers toward the player only during Duration, then speeds up toward three times
/// Speed while a raycast along the last steering direction hits the player.
/// </summary>
public class Observer : MonoBehaviour {

	// Public variables
	public float GlobalDelay;

	public float TurningSpeed;

	public float Speed;

	public float Duration;

	// Accessable variables
	private const float acceleration = 2f;

	// Private variables
	private float globalTimer;

	private float currentSpeed;

	private float maxSpeed;

	private float timer;

	private GameObject target;

	private RaycastHit raycastHitInfo;

	private Vector3 forward;

	public RotationalMovementList TailRotation;

	private void Awake() {
		// Reset in Awake so the delay starts counting before Start runs.
		globalTimer = 0f;
	}

	// Use this for initialization
	private void Start() {
		target = GameObject.FindGameObjectWithTag("Player");
		timer = 0f;

		currentSpeed = Speed;
		// Example: Speed 4 gives a top speed of 12 while the player is in the ray.
		maxSpeed = Speed*3;

		TailRotation.enabled = false;
	}

	// Update is called once per frame
	private void Update() {
		// Check global timer
		if(globalTimer <= GlobalDelay) {
			globalTimer += Time.deltaTime;
			return;
		}

		// The steering window starts only after GlobalDelay has elapsed.
		timer += Time.deltaTime;

		// Move forward
		transform.Translate(Vector3.forward * Time.deltaTime * currentSpeed);

		// Look towards the player, if it is present
		if(timer < Duration && target != null) {
			// Obtain rotation to the target
			Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position) ;

			// Set the new rotation
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * TurningSpeed) ;
			
			// Update forward raycast
			forward = transform.TransformDirection(Vector3.forward) ;
		}

		// Determine raycast target status
		if(Physics.Raycast(transform.position, forward, out raycastHitInfo, 60, 1<<9)) {
			// A layer 9 hit that is not tagged Player leaves both speed and tail unchanged.
			if(raycastHitInfo.collider.CompareTag("Player")) {
				// Player is detected, accelerate
				currentSpeed += ((maxSpeed - currentSpeed) * Time.deltaTime * acceleration);

				// Start the tail rotation
				TailRotation.enabled = true;
			}
		} else {
			// Eases back toward Speed, closing a fraction of the gap each frame scaled by
			// acceleration.
			currentSpeed += ((Speed - currentSpeed) * Time.deltaTime * acceleration);
			TailRotation.enabled = false;
		}
	}

}
