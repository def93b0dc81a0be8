using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs every indexed move at the same time, each with its own delay, duration, speed and space.
/// Moves that overlap in time add together.
/// </summary>
public class DirectionalMovementList : MonoBehaviour {
	
	private float globalTimer;
	public float GlobalDelay;
	
	//stores all the variables to control the direction of gameObject + how to move the gameObject
	public List<float> Delays;
	public enum Direction{Up, Down, Left, Right}
	public List<Direction> Movements;
	public List<float> Durations;
	public List<float> Speeds;
	public List<bool> IsGlobals;
	
	private List<float> delayTimers;
	private List<float> durationTimers;
	
	private List<Vector3> movementVectors;
	
	//asks if the whole thing should loop
	public bool IsRepeating;
	
	//tallies up the total running time (includes the total delay) and running time. So we know when the whole thing should end. or just check if the transform has arrived at its destination
	private float totalRunningTime;
	private float runningTime;
	
	void Awake () {
		globalTimer = 0.0f;
	}
	
	// Use this for initialization
	void Start () {
		totalRunningTime = 0.0f;
		runningTime = 0.0f;
		
		//initialize (or new) creates a blank list we can store all our movements in - without errors! 
		delayTimers = new List<float>();
		durationTimers = new List<float>();
		movementVectors = new List<Vector3>();
		
		//fills the list with what movement objects do we need
		for (int i = 0; i < Movements.Count; ++i) {
			delayTimers.Add(0.0f);
			durationTimers.Add(0.0f);
			
			//Determines get the movement/direction in vector form
			switch(Movements[i]) {
			case Direction.Up:
				movementVectors.Add(new Vector3(0, 0, 1.0f));
				break;
			case Direction.Down:
				movementVectors.Add(new Vector3(0, 0, -1.0f));
				break;
			case Direction.Left:
				movementVectors.Add(new Vector3(-1.0f, 0, 0));
				break;
			case Direction.Right:
				movementVectors.Add(new Vector3(1.0f, 0, 0));
				break;
			}
			
			//if a list is too short, pad it with default values - don't want to crash the program with missing entries
			if (i >= Delays.Count) {
				Delays.Add(0);
			}
			
			if (i >= Durations.Count) {
				Durations.Add(0);
			}
			
			if (i >= Speeds.Count) {
				Speeds.Add(0);
			}
			
			if (i >= IsGlobals.Count) {
				IsGlobals.Add(false);
			}
			
			//USED to check/see if we're done running yet. If yes, restart everything again
			// Finds the longest duration and delay (which collectively forms the totalRunningTime - the longest time the list will take)
			// Everything is based on time! Since its easier to type out (and read)
			if (Delays[i] + Durations[i] > totalRunningTime) {
				totalRunningTime = Delays[i] + Durations[i];
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		globalTimer += Time.deltaTime;
		// globalTimer is never reset by Start, so GlobalDelay applies only before the first loop.
		if (globalTimer > GlobalDelay) {
			runningTime += Time.deltaTime;
			
			for (int i = 0; i < Movements.Count; ++i) {
				delayTimers[i] += Time.deltaTime;
				
				if(delayTimers[i] >= Delays[i]) {
					durationTimers[i] += Time.deltaTime;
					
					
					if(durationTimers[i] <= Durations[i]) {
						if(IsGlobals[i]) {
							transform.position += movementVectors[i] * Speeds[i] * Time.deltaTime;
						} else {
							transform.Translate(movementVectors[i] * Speeds[i] * Time.deltaTime);
						}
					}
				}
			}
			//restart!
			if(runningTime >= totalRunningTime && IsRepeating) {
				// Restarting rebuilds the timers but not the position. Each loop continues from
				// where the last one ended, and the path returns to its start only if the moves
				// cancel out.
				Start();
			}
		}
	}
}
