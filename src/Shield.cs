/*
 * Absorbs PlayerBullet objects that enter this trigger by playing a hit sound and destroying the
 * bullet.
 */
using UnityEngine;

public class Shield : MonoBehaviour {

	public AudioClip ShieldHitAudioClip;

	private void OnTriggerEnter(Collider other) {
		if(other.tag == "PlayerBullet") {
			AudioManager.Instance.PlayAudioClip(ShieldHitAudioClip, 1f, 0.6f);
			GameObject.Destroy(other.gameObject);
		}
	}
	
}
