/*
 * When FlashRoutine runs, swaps the renderer's shader to a self-illuminated one for flashTime
 * seconds, then restores the shader captured in Start.
 */
using UnityEngine;
using System.Collections;

public class ObserverTail : MonoBehaviour {
	
	private const float flashTime = 0.1f;

	private Shader normalShader;

	private Shader hitShader;

	// Use this for initialization
	void Start () {
		normalShader = GetComponent<Renderer>().material.shader;
		hitShader = Shader.Find("Self-Illumin/Diffuse");
	}

	private IEnumerator Flash() {
		GetComponent<Renderer>().material.shader = hitShader;
		yield return new WaitForSeconds(flashTime);
		GetComponent<Renderer>().material.shader = normalShader;
	}

	private void FlashRoutine() {
	    StartCoroutine(Flash());
	}

}
