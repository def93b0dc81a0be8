using UnityEngine;
using System.Collections.Generic;

/***************************
 * This object handles a list of rotational movements
 */
public class RotationalMovementList : MonoBehaviour {

	// Possible axes
	public enum RotationAxis {
		X,
		Y,
		Z
	}

	// Public variables
	// For delaying the global motion by some time
	public float GlobalDelay;

	// For delaying the motion by some time
	public List<float> Delays;

	// Which axis to move upon
	public List<RotationAxis> Axes;

	// Duration of the motion
	public List<float> Durations;

	// Speed of motion
	public List<float> Speeds;

	// Determines if it will rotate about itself locally or about its parent
	public List<bool> isGlobals;

	// Private
	// For maintaining the global delay of the object
	private float globalTimer;

	// For maintaining the delay of the object
	private List<float> delayTimers;
	
	// For maintaining the duration of the object
	private List<float> durationTimers;

	// Vector to multiply by speed, determined by axis
	private List<Vector3> rotationVectors;

	// For repeating the motion
	public bool IsRepeating;

	private float runningTime;
	private float totalRunningTime;

	/// <summary>
	/// Zeroed in Awake and not in Start, so a repeat restart does not rerun GlobalDelay.
	/// </summary>
	private void Awake() {
		globalTimer = 0f;
	}

	// Use this for initialization
	private void Start () {
		// Set variables to 0
		totalRunningTime = 0f;
		runningTime = 0f;

		// Set the timers to 0
		delayTimers = new List<float>();
		durationTimers = new List<float>();
		rotationVectors = new List<Vector3>();

		// Iterate through all the axes and defaults
		for(int i = 0; i < Axes.Count; ++i) {
			// Set the timers
			delayTimers.Add(0f);
			durationTimers.Add(0f);

			// Determine the movement direction based on the axis
			switch(Axes[i]) {
				case RotationAxis.X:
					rotationVectors.Add(new Vector3(1f, 0f, 0f));
					break;
				case RotationAxis.Y:
					rotationVectors.Add(new Vector3(0f, 1f, 0f));
					break;
				case RotationAxis.Z:
					rotationVectors.Add(new Vector3(0f, 0f, 1f));
					break;
			}

			// Add default values if not present
			if(i >= Delays.Count) {
				Delays.Add(0f);
			}
			if(i >= Durations.Count) {
				Durations.Add(0f);
			}
			if(i >= Speeds.Count) {
				Speeds.Add(0f);
			}
			if(i >= isGlobals.Count) {
				isGlobals.Add(false);
			}

			// Determine the amount of time that needs to pass in order for the object to reset itself
			if(Delays[i] + Durations[i] > totalRunningTime) {
				totalRunningTime = Delays[i] + Durations[i];
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {
		// Check if global delay is satisfied
		globalTimer += Time.deltaTime;
		// Until GlobalDelay has passed, no per-entry timers advance.
		if(globalTimer < GlobalDelay) {
			// Don't do anything else
			return;
		}

		// Iterate through all the movement handlers
		for(int i = 0; i < Axes.Count; ++i) {
			// Check if delay is satisfied
			delayTimers[i] += Time.deltaTime;
			if(delayTimers[i] >= Delays[i]) {
				// Increase duration
				durationTimers[i] += Time.deltaTime;
				
				// If duration hasn't elapsed yet, perform the rotation
				if(durationTimers[i] <= Durations[i]) {
					// Global spin around parent
					if(isGlobals[i]) {
						transform.RotateAround(transform.position, rotationVectors[i], Speeds[i] * Time.deltaTime);
					} else {
						// Local spin around self
						transform.Rotate(rotationVectors[i] * Speeds[i] * Time.deltaTime);
					}
				}
			}
		}
		// Keep track of the running time
		runningTime += Time.deltaTime;

		// Check if repeating
		if(runningTime > totalRunningTime && IsRepeating) {
			// Restart the object
			Start();
		}
	}

}
