using UnityEngine;

public class MotherBrain : MonoBehaviour {
	private const float voiceTime = 8f;
	
	public float MovementSpeed;
	public float RotationSpeed;
	
	private GameObject target;
	
	private Vector3 direction;
	
	private Vector3 targetRotation;
	private Vector3 newRotation;
	
	// Used to track our voice
	public AudioClip AlienVoice;
	private float voiceTimer;
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindWithTag ("Player");
		
		direction = Vector3.zero;
		
		AudioManager.Instance.PlayAudioClip (AlienVoice, 1.0f, 0.8f);
		voiceTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null) {
			// The vector is flattened and normalised, so the chase speed does not depend on
			// distance. When directly on top of the player, the vector is zero and the boss stops.
			direction = target.transform.position - transform.position;
			direction.y = 0;
			direction.Normalize ();
			transform.position += direction * MovementSpeed * Time.deltaTime;
			
			targetRotation = direction;
			// Subtracting 3 from z pulls the aim toward negative z, so the boss does not face the
			// player directly.
			targetRotation.z -= 3.0f;
			newRotation = Vector3.RotateTowards (transform.forward, targetRotation, RotationSpeed * Time.deltaTime, 0.0f);
			
			transform.rotation = Quaternion.LookRotation (newRotation);
		}
		
		// Always makes the sound unless the boss is dead
		voiceTimer += Time.deltaTime;
		
		// The voice repeats every 8 seconds of scaled time.
		if (voiceTimer >= voiceTime) {
			voiceTimer = 0.0f;
			AudioManager.Instance.PlayAudioClip (AlienVoice, 1.0f, 0.8f);
		}
	}
	
	// Called when the bullet hits the MotherBrain
	void Recoil() {
		
		// Each recoil pushes the boss back 2 units along its facing, but only while z is 35 or
		// less.
		if (transform.position.z <= 35) {
			transform.position -= transform.forward * 2.0f;
		}
	}
}
