/*
 * Each physics step, scales and shifts this bar to show the Player-tagged object's EnergyAmount,
 * so the bar grows rightward from a fixed left edge.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour {

	private const float yScale = 0.2f;
	private const float zScale = 0.2f;

	private float xScale;

	private Vector3 scale;
	private Vector3 localPosition;

	private GameObject player;
	private Player playerScript;
	
	// Use this for initialization
	private void Start () {
		player = GameObject.FindWithTag("Player");
		if(player != null) {
			playerScript = player.GetComponent<Player>();
		}
		scale = Vector3.zero;
		scale.y = yScale;
		scale.z = zScale;
		localPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	private void FixedUpdate () {
		if(playerScript != null) {
			// An EnergyAmount of 100 gives the full width of 1.6, and 50 gives 0.8.
			xScale = (playerScript.EnergyAmount / 100f) * 1.6f;
		} else {
			xScale = 0;
		}
		scale.x = xScale;
		// Keeps the left edge at -0.8; for example, a width of 0.8 is centred at -0.4.
		localPosition.x = -0.8f + xScale/2;
		transform.localScale = scale;
		transform.localPosition = localPosition;
	}

}
