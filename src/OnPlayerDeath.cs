using UnityEngine;
using System.Collections;

public class OnPlayerDeath : MonoBehaviour {

	private GameObject gameOverMenu;
	private GameObject usgsDestroyed;
	private GameObject backgroundSong;

	public AudioClip DeathSong;
	// Use this for initialization
	private void Start () {
		// Find menu object
		gameOverMenu = GameObject.FindGameObjectWithTag("GameOverMenu");
		usgsDestroyed = GameObject.FindGameObjectWithTag("USGsDestroyed");
		backgroundSong = GameObject.FindGameObjectWithTag("BackgroundSong");
		backgroundSong.GetComponent<AudioSource>().clip = DeathSong;
		backgroundSong.GetComponent<AudioSource>().Play();

		// Assumes time was slowed below 1 on death.
		StartCoroutine(ReturnToNormalTime());
	}
	
	// Triggers slow down back to normal, and brings up the game over menu
	private IEnumerator ReturnToNormalTime() {
		// Wait until the time scale returns to 1
		while(Time.timeScale < 1f) {
			// Uses unscaled time since scaled delta shrinks with timeScale; from 0.25 this takes
			// about one second.
			Time.timeScale += 0.75f * Time.unscaledDeltaTime;
			yield return null;
		}

		// Ensure it's set to 1
		Time.timeScale = 1f;

		// Pull up the end screen
		ActivateGameOverMenu();
	}

	private void ActivateGameOverMenu() {
		// Display the game over menu
		if(gameOverMenu != null && !usgsDestroyed.GetComponent<USGsDestroyed>().IsCompleted) {
			usgsDestroyed.SendMessage("EnableDigits");
			gameOverMenu.SendMessage("FadeIn");
			gameOverMenu.transform.localPosition = Vector3.zero;
		}
	}

}
