/*
 * Turns this object toward the player in the horizontal plane, by at most Speed radians per
 * second, without moving it.
 */
using UnityEngine;

public class TargetPlayer : MonoBehaviour {

    GameObject target;
    public float Speed;
    Vector3 targetDirection;
    Vector3 newDirection;

	// Use this for initialization
	void Start () {
        target = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
        if(target != null){
            targetDirection = target.transform.position - transform.position;
            // Flattening the direction keeps the turn level even if heights differ.
            targetDirection.y = 0;
            newDirection = Vector3.RotateTowards(transform.forward, targetDirection, Speed * Time.deltaTime, 0.0f);
            transform.rotation = Quaternion.LookRotation(newDirection);
        }
	}
}
