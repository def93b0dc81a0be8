using UnityEngine;


/// <summary>
/// Waits Delay seconds, then moves along one axis at Speed units per second for Duration seconds,
/// and then stops for good. Speed 2 with Duration 3 covers 6 units.
/// </summary>
public class DirectionalMovement : MonoBehaviour {
	
	public float Delay;
	
	//when to start moving (after the delay) + must be mapped in the movement vector.
	public float Duration;
	
	
	//how long the gameObject moves for
	public float Speed;
	
	
	//speed takes time to translate. This is how long/far the gameObject moves over the duration
	
	public enum Direction{Up, Down, Left, Right}
	
	//what direction the gameObject moves
	public Direction Movement;
	
	//decides if the gameObject moves in relation to global coordinates, or local. Gives us the option to make a gameObject always move up the world, or if the objects transform rotates, the gameObject also moves based on its rotation
	//default = false.
	public bool isGlobal;
	
	private float delayTimer;
	private float durationTimer;
	
	private Vector3 movementVector;
	
	// Use this for initialization
	void Start () {
		delayTimer = 0.0f;
		durationTimer = 0.0f;
		
		//Decides what the movementVector is based on the direction given
		switch (Movement) {
		case Direction.Up:
			// Up and Down run along z, so the movement stays on the x-z plane.
			movementVector = new Vector3(0, 0, 1.0f);
			break;
		case Direction.Down:
			movementVector = new Vector3(0, 0, -1.0f);
			break;
		case Direction.Left:
			movementVector = new Vector3(-1.0f, 0, 0);
			break;
		case Direction.Right:
			movementVector = new Vector3(1.0f, 0, 0);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The delay timer keeps running after the delay has passed; only the comparison matters.
		delayTimer += Time.deltaTime;
		
		//Delay governs how long to wait, in-scene, before allowing the game-object to move
		if (delayTimer >= Delay) {
			// Without isGlobal, Translate uses the object's own axes, so a rotated object moves
			// along its facing. With isGlobal, world axes are used.
			durationTimer += Time.deltaTime;
			
			
			//and how long the object moves
			// Duration - is the amount of time the gameobject is allowed to move
			// Speed - determines how fast the object is allowed to move, during the duration
			if (durationTimer <= Duration) {
				
				
				//Then decides if to move on local or global axis.
				if (isGlobal)
					transform.position += movementVector * Speed * Time.deltaTime;
				else
					transform.Translate (movementVector * Speed * Time.deltaTime);
				// whats "transform" here, is the transform of the current object/game object that the script is attached to
				// so transform.position is the position of the game object that the script is attached to
			}
		}
	}
}
