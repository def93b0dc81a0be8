using UnityEngine;

public class EnergyBall : MonoBehaviour {

	private Vector3 movementVector;
	private float speed = 5;

	// Use this for initialization
	void Start () {
		// Random horizontal direction, scaled to 0.6–1 of speed.
		movementVector = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
		movementVector.Normalize();
		movementVector *= Random.Range(.6f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += movementVector * speed * Time.deltaTime;
		// Starts at 5 and drops 4 per second, so the drift halts after 1.25 seconds.
		speed -= Time.deltaTime * 4;
		if(speed < 0) speed = 0;
	}

}
