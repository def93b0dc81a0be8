/*
 * Pulses the material colour between white and Darkness-scaled grey by stepping all channels at
 * Speed per second and reversing at either bound.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour {

	Color color;

	public float Speed = 0.35f;

	public float Darkness = 0.35f;
	
	// Use this for initialization
	private void Start () {
		color = GetComponent<Renderer>().material.color;
	}
	
	// Update is called once per frame
	private void Update () {
		color.r -= Speed * Time.deltaTime;
		color.g -= Speed * Time.deltaTime;
		color.b -= Speed * Time.deltaTime;

		// Only red is checked; hitting a bound resets every channel to grey or white.
		if(color.r <= Darkness) {
			Speed = -Speed;
			color = Color.white * Darkness;
		}
		if(color.r >= 1) {
			Speed = -Speed;
			color = Color.white;
		}

		GetComponent<Renderer>().material.color = color;
	}

}
