using UnityEngine;

public class AudioSourceTimeScaled : MonoBehaviour
{

	// Update is called once per frame
	void Update () 
	{
		// Pitch follows the time scale, so slow motion also slows and lowers audio that is already
		// playing.
		if(GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().pitch = Time.timeScale;
	}


}
