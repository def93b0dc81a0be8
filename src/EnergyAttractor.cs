/*
 * Pulls Energy-tagged objects inside this trigger toward this object each frame.
 */
using UnityEngine;

public class EnergyAttractor : MonoBehaviour {

	private void OnTriggerStay(Collider other) {
        if (other.tag == "Energy") {
			Vector3 attract = transform.position - other.transform.position;
			// Within 4 units, the pull speed is fixed at 4 units per second.
			if(attract.magnitude < 4) {
				attract.Normalize();
				attract *= 4;
			}
            other.transform.position += attract * Time.deltaTime;
        }
    }

}
