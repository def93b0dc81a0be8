/*
 * Restores full listener volume at start. When clicked, it plays a sound, fades the screen
 * transition in and disables both this collider and the Quit collider against repeat presses.
 * After 0.6 seconds it shows an interstitial ad and reloads the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Retry : MonoBehaviour
{
    public GameObject ScreenTransition;
    public GameObject Quit;
    public AudioClip RetryAudioClip;

    void Start()
    {
        AudioListener.volume = 1.0f;
    }

	void OnMouseUpAsButton()
	{
        AudioManager.Instance.PlayAudioClipDontDestroy(RetryAudioClip, 1.0f, 0.6f);
        StartCoroutine(PlayGame());
        ScreenTransition.SendMessage("FadeInRoutine");
        GetComponent<Collider>().enabled = false;
        Quit.GetComponent<Collider>().enabled = false;
	}

	IEnumerator PlayGame()
	{
		yield return new WaitForSeconds(0.6f);
        UnityInterstitialAd.Singleton.ShowAd();
		Application.LoadLevel(Application.loadedLevel);
	}
}
