using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour {
	public float Seconds;

	// Use this for initialization
	void Start () {
		// The countdown starts at Start; a value of zero removes the object at the end of the
		// current frame.
		Destroy (gameObject, Seconds);
	}
}
