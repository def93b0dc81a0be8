/*
 * Shoot spawns the Bullet prefab at this transform and, if it has a Bullet component, gives it
 * this Speed.
 */
using UnityEngine;

public class TriggeredShot : MonoBehaviour {

	// Public variables
	public GameObject Bullet;
	public float Speed;

	// Attack
	public void Shoot() {
		GameObject instance = Instantiate(Bullet, transform.position, transform.rotation) as GameObject;
		Bullet script = instance.GetComponent<Bullet>();
		if(script != null) {
			instance.GetComponent<Bullet>().Speed = this.Speed;
		}
	}

}
