using UnityEngine;

public class ArmJoint : MonoBehaviour {

	private GameObject target;
	public float Speed;

	private Vector3 targetDirection;
	private Vector3 newDirection;

	public float AngleLimit;

	// Use this for initialization
	void Start () {
		target = GameObject.FindWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null) {
			targetDirection = target.transform.position - transform.position;
			targetDirection.y = 0; // keeps the joint rotating only around the vertical axis
			// Speed is the largest turn allowed per second, in radians.
			newDirection = Vector3.RotateTowards(transform.forward, targetDirection, Speed * Time.deltaTime, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDirection);

			Vector3 newRotation = transform.localEulerAngles;
			// localEulerAngles reports y from 0 to 360. Shifting it to -180..180 keeps the clamp
			// symmetric around rest; for example, 350 becomes -10.
			if(newRotation.y > 180) {
				newRotation.y -= 360;
			}
			newRotation.y = Mathf.Clamp(newRotation.y, -AngleLimit, AngleLimit);
			transform.localEulerAngles = newRotation;		
		}
	}
}
