/*
 * Tells every Transition on this object and its children to slide in at start, and
 * BroadcastTransitionOut sends the matching slide-out.
 */
using UnityEngine;

public class Transitions : MonoBehaviour
{
	void Start()
	{
        BroadcastMessage("TriggerTransitionIn", SendMessageOptions.DontRequireReceiver);
	}

	void BroadcastTransitionOut()
	{
        BroadcastMessage("TriggerTransitionOut", SendMessageOptions.DontRequireReceiver);
	}
}
