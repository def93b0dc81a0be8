using UnityEngine;

/***************************
 * This object performs a rotational movement, typically used by children
 */
public class RotationalMovement : MonoBehaviour {

	// Possible axes
	public enum RotationAxis {
		X,
		Y,
		Z
	}

	// Public variables
	// For delaying the motion by some time
	public float Delay;

	// Which axis to rotate upon
	public RotationAxis Axis;

	// Duration of the rotation
	public float Duration;

	// Speed of rotation
	public float Speed;

	// Determines if it will be rotated about its center locally or globally with respect to its parent
	public bool isGlobal;

	// Private
	// For maintaining the delay of the object
	private float delayTimer;
	
	// For maintaining the duration of the object
	private float durationTimer;

	// Vector to multiply by speed, determined by axis
	private Vector3 rotationVector;

	// Use this for initialization
	private void Start () {
		// Set the timers to 0
		delayTimer = 0;
		durationTimer = 0;

		// Determine the rotation based on the axis
		switch(this.Axis) {
		case RotationAxis.X:
			rotationVector = new Vector3(1f, 0f, 0f);
			break;
		case RotationAxis.Y:
			rotationVector = new Vector3(0f, 1f, 0f);
			break;
		case RotationAxis.Z:
			rotationVector = new Vector3(0f, 0f, 1f);
			break;
		}
	}
	
	// Update is called once per frame
	private void Update () {
		// Check if delay is satisfied
		delayTimer += Time.deltaTime;
		// Delay and Duration are counted in sequence; rotation runs for Duration seconds after
		// Delay, then stops for good.
		if(delayTimer >= Delay) {
			// Increase duration
			durationTimer += Time.deltaTime;

			// If duration hasn't elapsed yet, perform the motion
			if(durationTimer <= Duration) {
				// Global spin around parent
				if(isGlobal) {
					// RotateAround the object's own position with a world axis, unlike Rotate,
					// which uses the local axis.
					transform.RotateAround(transform.position, rotationVector, Speed * Time.deltaTime);
				} else {
					// Local spin around self
					transform.Rotate(rotationVector * Speed * Time.deltaTime);
				}
			}
		}
	}

}
