using UnityEngine;
using System.Collections;

public class Raven : MonoBehaviour {

	// Public variables
	public float GlobalDelay;
	
	public float Speed;

	public AudioClip DashOutAudioClip;

	// Private variables
	private bool isDashing;

	// Use this for initialization
	private void Start () {
		isDashing = false;
		StartCoroutine(DashOut());
	}

	/******************************************
	 * Dash the raven outward upon initial spawn
	 */
	private IEnumerator DashOut() {
		yield return new WaitForSeconds(GlobalDelay);
		AudioManager.Instance.PlayAudioClip(DashOutAudioClip, 1f, 0.6f);

		// Deactive all the handlers for movement in children
		DirectionalMovementList[] movementList = GetComponentsInChildren<DirectionalMovementList>();
		for(int i = 0; i < movementList.Length; ++i) {
			movementList[i].enabled = false;
		}

		// Deactivate all the handlers for rotation in children
		RotationalMovementList[] rotationList = GetComponentsInChildren<RotationalMovementList>();
		for(int i = 0; i < rotationList.Length; ++i) {
			rotationList[i].enabled = false;
		}

		isDashing = true;
	}
	
	// Update is called once per frame
	private void Update () {
		// Nothing moves the raven from this script until DashOut has finished.
		if(isDashing) {
			transform.Translate(Vector3.forward * Speed * Time.deltaTime);
		}
	}

}
