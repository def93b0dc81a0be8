/*
 * Plays a start-up sound on Awake. When clicked, it plays a click sound that persists across scene
 * loads, enables the player's DirectionalMovement and fades the screen transition in. After 1.4
 * seconds it loads the scene chosen by GuestSelection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Play : MonoBehaviour
{
    public GameObject Player;
    public GameObject ScreenTransition;
    public GameObject GuestSelection;
    public AudioClip StartUp;
    public AudioClip PlayAudioClip;

    void Awake()
    {
        AudioListener.volume = 1.0f;
        AudioManager.Instance.PlayAudioClip(StartUp, 0.7f, 0.6f);
    }

	void OnMouseUpAsButton()
	{
        AudioManager.Instance.PlayAudioClipDontDestroy(PlayAudioClip, 1.0f, 0.6f);
        StartCoroutine(PlayGame());
        Player.GetComponent<DirectionalMovement>().enabled = true;
        ScreenTransition.SendMessage("FadeInRoutine");
	}

	IEnumerator PlayGame()
	{
        yield return new WaitForSeconds(1.4f);
		Application.LoadLevel(GuestSelection.GetComponent<GuestSelection>().SceneToLoad);
	}
}
