/*
 * Keeps a count, capped at 999, shown on three Digit displays, and triggers victory once the count
 * reaches TotalUSGs. On the first completion only, it stores an unlock flag in PlayerPrefs. It
 * then starts a coroutine that switches the tagged background song to the victory song and fades
 * in the Victory menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class USGsDestroyed : MonoBehaviour 
{
    int numDestroyed;
	public GameObject Ones;
	public GameObject Tens;
	public GameObject Hundreds;

	Digit onesDigit;
	Digit tensDigit;
	Digit hundredsDigit;

    public int TotalUSGs;
    public GameObject Victory;
    public AudioClip VictorySong;

    bool isCompleted;
    GameObject backgroundSong;

    public bool IsCompleted { get { return isCompleted; } }

	void Start()
	{
		numDestroyed = 0;
		onesDigit = Ones.GetComponent<Digit>();
		tensDigit = Tens.GetComponent<Digit>();
        hundredsDigit = Hundreds.GetComponent<Digit>();
        backgroundSong = GameObject.FindGameObjectWithTag("BackgroundSong");
	}

	void IncrementNumDestroyed()
	{
		numDestroyed++;
		if (numDestroyed > 999)
		{
			numDestroyed = 999;
		}

		EnableDigits();

        if (numDestroyed >= TotalUSGs && !isCompleted)
        {
            isCompleted = true;
            // The unlock key uses the scene index minus one, which undoes GuestSelection's scene
            // mapping of selection plus one and matches the ModelEnabled key that
            // EnableRewardModel reads.
            PlayerPrefs.SetInt("ModelEnabled" + (Application.loadedLevel - 1), 1);
            StartCoroutine(ActivateVictoryMenu());
        }
    }

	void EnableDigits()
	{
		onesDigit.EnableDigit(numDestroyed % 10);
        // For example, 247 gives ones 7, tens 247 % 100 / 10 = 4 by integer division, and hundreds
        // 247 % 1000 / 100 = 2.
        tensDigit.EnableDigit(Mathf.FloorToInt(numDestroyed % 100 / 10));
        hundredsDigit.EnableDigit(Mathf.FloorToInt(numDestroyed % 1000 / 100));
	}

    IEnumerator ActivateVictoryMenu()
    {
        backgroundSong.GetComponent<AudioSource>().Stop();
        backgroundSong.GetComponent<AudioSource>().loop = false;
        backgroundSong.GetComponent<AudioSource>().clip = VictorySong;
        // The song is stopped and swapped at once, but the victory song starts only after this
        // two-second pause.
        yield return new WaitForSeconds(2.0f);
        backgroundSong.GetComponent<AudioSource>().Play();

        if (Victory != null)
        {
            Victory.SendMessage("FadeIn");
            Victory.transform.localPosition = Vector3.zero;
        }
    }
}
