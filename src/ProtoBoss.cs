using UnityEngine;

/******************************************
 * This object targets the player and follows it.
 */
public class ProtoBoss : MonoBehaviour {

	private const float voiceTime = 8.0f;

	// Public variables
	public float MovementSpeed;

	public float RotationSpeed;

	// Private variables
	private GameObject target;

	private Vector3 direction;

	private Vector3 targetRotation;

	private Vector3 newRotation;

	public AudioClip AlienVoice;

	private float voiceTimer;

	// Use this for initialization
	private void Start () {
		// Find the player
		target = GameObject.FindWithTag("Player");

		direction = Vector3.zero;

		AudioManager.Instance.PlayAudioClip(AlienVoice, 1f, 0.8f);

		voiceTimer = 0f;
	}
	
	// Update is called once per frame
	private void Update () {
		// Look at and move towards the player
		if(target != null) {
			// Y is zeroed so the boss moves and turns only in the horizontal plane.
			direction = target.transform.position - transform.position;
			direction.y = 0;
			direction.Normalize();

			transform.position += direction * MovementSpeed * Time.deltaTime;

			targetRotation = direction;
			// Shifting z by -1 biases the facing toward negative z, away from a pure heading to
			// the player.
			targetRotation.z -= 1;
			newRotation = Vector3.RotateTowards(transform.forward, targetRotation, RotationSpeed*Time.deltaTime, 0.0F);

			transform.rotation = Quaternion.LookRotation(newRotation);

			// Ensure it doesn't look like its sliding around on the plane
			if(transform.position.z < 27) {
				Vector3 old = transform.position;
				old.z = 27;
				transform.position = old;
			}
		}

		voiceTimer += Time.deltaTime;
		// Replays the voice every voiceTime seconds, resetting rather than carrying over the
		// excess.
		if(voiceTimer >= voiceTime) {
			voiceTimer = 0;
			AudioManager.Instance.PlayAudioClip(AlienVoice, 1f, 0.8f);
		}
	}

	/******************************************
	 * Recoil target for player has hit it
	 */
	private void Recoil() {
		if(transform.position.z <= 35) {
			transform.position -= (transform.forward * 2);
		}
	}

}
