/*
 * When clicked, plays a sound, fades the screen transition in and disables both this collider and
 * the Retry collider so neither can be pressed again. After 0.6 seconds it shows an ad if one is
 * ready and loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class Quit : MonoBehaviour
{
    public GameObject ScreenTransition;
    public GameObject Retry;
    public AudioClip QuitAudioClip;

	void OnMouseUpAsButton()
	{
        AudioManager.Instance.PlayAudioClipDontDestroy(QuitAudioClip, 1.0f, 0.6f);
        StartCoroutine(QuitGame());
        ScreenTransition.SendMessage("FadeInRoutine");
        GetComponent<Collider>().enabled = false;
        Retry.GetComponent<Collider>().enabled = false;
	}

	IEnumerator QuitGame()
	{
		yield return new WaitForSeconds(0.6f);

		// Show ad if it is available
		if (Advertisement.IsReady())
		    Advertisement.Show();
		
		Application.LoadLevel(0);
	}
}
