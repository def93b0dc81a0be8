/*
 * Counts PlayerBullet hits on this trigger; every NumberOfHits hits it plays a sound, sends Shoot
 * to each Muzzles object and restarts the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggeredShots : MonoBehaviour {

	public List<GameObject> Muzzles;

	public int NumberOfHits = 1;

	private int currentHit;

	public AudioClip ShotAudioClip;

	// Use this for initialization
	private void Start () {
		currentHit = 0;
	}
	
	private void OnTriggerEnter(Collider other) {
		if(other.tag == "PlayerBullet") {
			currentHit++;
			// With NumberOfHits at 1, every hit fires.
			if(currentHit >= NumberOfHits) {
				AudioManager.Instance.PlayAudioClip(ShotAudioClip, 1f, 0.2f);
				currentHit = 0;
				for(int i = 0; i < Muzzles.Count; ++i) {
					Muzzles[i].SendMessage("Shoot");
				}
			}
		}
	}

}
