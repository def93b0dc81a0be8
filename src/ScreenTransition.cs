/*
 * At start, tells the components on this object to run FadeOutRoutine, which fades the screen from
 * opaque to clear.
 */
using UnityEngine;

public class ScreenTransition : MonoBehaviour
{
	void Start()
	{
		SendMessage("FadeOutRoutine");
	}
}
