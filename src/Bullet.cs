using UnityEngine;

public class Bullet : MonoBehaviour {

	protected Vector3 position;
	protected Vector3 direction;
	
	
	private const float descentRate = 2.0f;
	public float Speed;
	
	// Use this for initialization
	protected virtual void Start () {		
		position = transform.position;
		// The direction is fixed at spawn, so later rotation does not steer the bullet.
		direction = transform.forward;
		Destroy(gameObject, 6.0f);
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// Pretty self-explanatory...
		position += direction * Speed * Time.deltaTime;
		// Eases height toward y = 0; at 60 fps each frame closes about 3% of the remaining gap.
		position.y += (0.0f - position.y) * descentRate * Time.deltaTime;
		transform.position = position;			
	}
}
