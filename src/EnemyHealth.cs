using UnityEngine;
using System.Collections;

/// <summary>
/// Counts hits and flashes on hits the enemy survives. On death it disables the collider, flashes
/// briefly, reports the kill, plays a sound and destroys the whole hierarchy.
/// </summary>
public class EnemyHealth : MonoBehaviour {

	private const float flashTime = 0.1f; // time the hit flash is shown
	private const float deathTime = 0.05f; // both our flash and death time was changed so that respawing would work
	
	public int Health;
	
	
	private Shader normalShader;
	private Shader hitShader;
	public Renderer RendererEffect;
	private CameraEffects cameraEffects;
	
	
	private bool isDead;
	
	// Stores our AudioClips
	public AudioClip HitAudioClip;
	public AudioClip DeathAudioClip;
	public AudioClip ReflectedHitAudioClip;
	
	
	void Start () {
	
		if (RendererEffect == null) {
			RendererEffect = GetComponent<Renderer> ();
		}
		
		// The shader captured here is what every flash restores, so replace the material only
		// before Start runs.
		normalShader = RendererEffect.material.shader;
		hitShader = Shader.Find ("Self-Illumin/Diffuse");
		
		// This needs the MainCamera-tagged camera to carry CameraEffects, because reflected hits
		// shake it.
		cameraEffects = Camera.main.GetComponent<CameraEffects> ();
		
		isDead = false;

	}
	
	// Flashes the object when hit
	IEnumerator Flash() {
		//display with the hit effect
		RendererEffect.material.shader = hitShader;
		
		// The message reaches this object and all of its children. Having no receiver is allowed.
		BroadcastMessage("FlashRoutine", SendMessageOptions.DontRequireReceiver);
		//let it show the hit effect for a bit
		yield return new WaitForSeconds(flashTime);
		
		RendererEffect.material.shader = normalShader;
	}
	
	// Coroutine, used to give our effects a small time period before returning to normal.
	// In this case, our coroutine flashes the object, then destroys it after .05 seconds.
	IEnumerator Death() {
		//disable collisions when we are dead
		GetComponent<Collider>().enabled = false;
		
		//display with the hit effect
		RendererEffect.material.shader = hitShader;
		
		BroadcastMessage("FlashRoutine", SendMessageOptions.DontRequireReceiver);
		//let it show the hit effect for a bit
		yield return new WaitForSeconds(deathTime);
		
		RendererEffect.material.shader = normalShader;
		
		// sends destroyed USG's to the USGsDestroyed object
		GameObject.FindGameObjectWithTag("USGsDestroyed").SendMessage("IncrementNumDestroyed");
		AudioManager.Instance.PlayAudioClip (DeathAudioClip, 1.0f, 0.7f);
		
		// We define a new function for this because we have a USG that has multiple components
		// that need to be destroyed (the head and the 3 prongs, in this case 1)
		DestroyParent();
	}

	// If we are hit with a bullet, we flash, and if our health reaches 0, we start the death
	// coroutine to flash + destroy this object
	private void Hit() {
		AudioManager.Instance.PlayAudioClip (HitAudioClip, 1.0f, 0.6f);
		
		Health--;
		if(Health <= 0 && !isDead) {
			//since every bullet that hit an object will call the DeathFlash (for animator), we found that this method (first, if statement), stops the repetition of that call - aka. prevents the USG's from dying 5x at times in the extreme cases 
			isDead = true;
			StartCoroutine(Death());
			
		} else {	
			StartCoroutine(Flash());
		}
	}


	/// <summary>
	/// Kills the enemy whatever Health remains; the isDead guard still allows only one Death.
	/// </summary>
	private void DeathFlash(){
		if(!isDead) {
			//since every bullet that hit an object will call the DeathFlash (for animator), we found that this method (first, if statement), stops the repetition of that call - aka. prevents the USG's from dying 5x at times in the extreme cases 
			isDead = true;
			StartCoroutine(Death());
			
		}
	}
	
	// For triggers
	void OnTriggerEnter(Collider other){
		// The two tags are checked separately. Each hit is handled once and its bullet is
		// destroyed.
		if (other.tag == "PlayerBullet") {
			
			// enemy hit by the player
			Hit();
			Destroy(other.gameObject);
			
		}
		
		if (other.tag == "ReflectedBullet") {
			// enemy hit by reflected barrel sphere
			Health -= 6;
			
			AudioManager.Instance.PlayAudioClip (ReflectedHitAudioClip, 1.0f, 0.6f);
			cameraEffects.Shake(0.5f, 0.15f);
			
			Destroy(other.gameObject);
			
			// even the reflect bullet can lead to a hit
			if(Health <= 0 && !isDead) {
				//since every bullet that hit an object will call the DeathFlash (for animator), we found that this method (first, if statement), stops the repetition of that call - aka. prevents the USG's from dying 5x at times in the extreme cases 
				isDead = true;
				StartCoroutine(Death());
			} else {
				StartCoroutine(Flash());
			}
		}
	}
	
	/// <summary>
	/// The topmost ancestor is destroyed. If the enemy sits under a scene container, that whole
	/// container goes with it.
	/// </summary>
	void DestroyParent() {
		Transform parent = transform; //stores the transform component of cur object, to move up and obtain the parents - as we need to delete everything that USG'S are composed of
		
		while (parent.parent != null) {
			parent = parent.parent; //assignment to move up the "hierarchy"
			
		}
		
		Destroy(parent.gameObject);
	}
}
