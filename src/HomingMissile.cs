/*
 * Flies forward at Speed and, for the first Duration seconds, turns toward the Player-tagged
 * object; after that it keeps its heading.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour {

	// Public Variables
	public float TurningSpeed;
	public float Speed;

	// Private Variables
	private GameObject target;
	private float timer;
	public float Duration;

	// Use this for initialization
	private void Start () {
		target = GameObject.FindGameObjectWithTag("Player");
		timer = 0f;
	}
	
	// Update is called once per frame
	private void Update () {
		timer += Time.deltaTime;

		transform.Translate(Vector3.forward * Time.deltaTime * Speed);
		
		if(timer < Duration) {
			if(target != null) {
				Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
				// The Lerp factor deltaTime times TurningSpeed closes a share of the remaining
				// angle each frame, so turning slows as the heading nears the target.
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * TurningSpeed);
			}
		}
	}

}
