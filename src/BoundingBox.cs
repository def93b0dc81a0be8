/*
 * Anything leaving this trigger is destroyed, except enemies, which are told to drop items and
 * respawn later.
 */
using UnityEngine;

public class BoundingBox : MonoBehaviour {


	void OnTriggerExit(Collider other) {
		if (other.CompareTag ("Enemy")) {
			other.SendMessage("ItemDropExitingBox", SendMessageOptions.DontRequireReceiver);
			other.SendMessage("RespawnLater", SendMessageOptions.DontRequireReceiver);
		} else {
			Destroy (other.gameObject);
		}
	}
}
