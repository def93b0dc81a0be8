/*
 * Fires a timed bullet pattern after a global delay: each Delays entry fires one bullet, at the
 * matching speed if one exists, when its own timer reaches that delay. With IsRepeating set, the
 * pattern restarts once the longest delay has passed.
 */
using UnityEngine;
using System.Collections.Generic; // Needed for lists

public class BulletHell : MonoBehaviour {

	public float GlobalDelay;
	private float globalTimer;

	public GameObject Bullet;

	public List<float> Delays;
	public List<float> Speeds;
	private List<float> delayTimers;

	public bool IsRepeating;

	private float runningTime;
	private float totalRunningTime;

	public AudioClip ShotAudioClip;

	void Awake() {
		globalTimer = 0.0f;
	}

	// Use this for initialization
	void Start () {
		runningTime = 0.0f;
		totalRunningTime = 0.0f;
		delayTimers = new List<float> ();
		for (int i = 0; i < Delays.Count; i++) {
			delayTimers.Add(0);		
			// totalRunningTime becomes the largest delay, e.g. Delays {0.2, 1.5, 0.8} gives 1.5.
			if (Delays[i] > totalRunningTime){
				totalRunningTime = Delays[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		globalTimer += Time.deltaTime;
		if (globalTimer < GlobalDelay) {
			return;
		}

		for (int i = 0; i < delayTimers.Count; ++i) {
			if(delayTimers[i] < Delays[i]) {
				delayTimers[i] += Time.deltaTime;
				
				if(delayTimers[i] >= Delays[i]) {
					AudioManager.Instance.PlayAudioClip (ShotAudioClip, 1.0f, 0.1f);
					GameObject instance = Instantiate(Bullet, transform.position, transform.rotation) as GameObject;
					Bullet script = instance.GetComponent<Bullet>();
					// Sets the bullet's speed
					if(script != null && i < Speeds.Count) {
						script.Speed = Speeds[i];
					}
				}
			}
		}
		
		runningTime += Time.deltaTime;
		if (runningTime > totalRunningTime && IsRepeating) {
			// Start zeroes every timer except globalTimer, which only Awake resets, so repeats
			// skip the global delay.
			Start();
		}
	}
}
