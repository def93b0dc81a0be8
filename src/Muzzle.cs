using UnityEngine;

public class Muzzle : MonoBehaviour {

	private Vector3 relativePosition;
	private Vector3 relativeRotation;

	public bool IsInheritingRotation;

	// Use this for initialization
	private void Start () {
		relativePosition = transform.parent.position - transform.position;
	}
	
	// Update is called once per frame
	private void Update () {
		if(IsInheritingRotation) {
			return;
		}
		
		// Undoes the parent's rotation during Update, with a 180 degree flip on y.
		relativeRotation.x = -transform.parent.eulerAngles.x;
		relativeRotation.y = 180 - transform.parent.eulerAngles.y;
		relativeRotation.z = -transform.parent.eulerAngles.z;
		transform.localEulerAngles += relativeRotation;
	}

	// LateUpdate is called once per frame after Update
	private void LateUpdate () {
		if(IsInheritingRotation) {
			return;
		}
		// Restores the captured offset and the rotation in LateUpdate, after other updates have
		// run.
		transform.position = transform.parent.position - relativePosition;
		transform.localEulerAngles -= relativeRotation;
	}

}
