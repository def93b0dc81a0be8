/*
 * Turns enemy bullets around while the parent player is barrel rolling or roll-invincible,
 * swapping each one for a reflected bullet with a sound.
 */
using UnityEngine;

public class BarrelRollSphere : MonoBehaviour {

	Player playerScript;

	public GameObject ReflectedBullet;
	public AudioClip ReflectedAudioClip;

	// Use this for initialization
	void Start () {
		playerScript = transform.parent.GetComponent<Player> ();
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "EnemyBullet") {
			if (playerScript.IsBarrelRolling || playerScript.IsBarrelRollInvincible) {
				AudioManager.Instance.PlayAudioClip (ReflectedAudioClip, 1.0f, 0.6f);
				Vector3 eulerAngles = other.transform.eulerAngles;
				// Adding 180 to the yaw reverses the heading, e.g. 90 becomes 270.
				eulerAngles.y += 180.0f;
				Instantiate (ReflectedBullet, other.transform.position, Quaternion.Euler (eulerAngles));
				Destroy (other.gameObject);
			} 
		}
	}
}
