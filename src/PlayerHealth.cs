/*
 * Tracks the player's hit points and settles every trigger contact. Enemies, enemy bullets and
 * bosses either cost one hit or are beaten, depending on Player's dash, roll and invincibility
 * flags. At zero health a coroutine near-freezes time, stops the Player script, spawns an
 * explosion and destroys the ship's root object. Each hit flashes the ship by swapping its shader
 * for a short time.
 */
using UnityEngine;
using System.Collections; 

public class PlayerHealth : MonoBehaviour
{
    public int Health;
    public GameObject Explosion;
    const float flashTime = 0.1f;
    const float deathTime = 0.016f;
    Shader normalShader;
    Shader hitShader;
    Player playerScript;
    CameraEffects cameraEffects;
    
    public AudioClip HitAudioClip;
    public AudioClip AlarmAudioClip;
    public AudioClip DeathAudioClip;
    public AudioClip FlameDashHitAudioClip;
    

    void Start()
    {
        normalShader = GetComponent<Renderer>().material.shader;
        // The original shader is cached first, so Flash and Death can swap it back after the lit
        // hit look.
        hitShader = Shader.Find("Self-Illumin/Diffuse");
        playerScript = GetComponent<Player>();
        cameraEffects = Camera.main.GetComponent<CameraEffects>();
    }

    IEnumerator Flash()
    {
        GetComponent<Renderer>().material.shader = hitShader;
        yield return new WaitForSeconds(flashTime);
        GetComponent<Renderer>().material.shader = normalShader;
    }

    /// <summary>
    /// With the time scale at 0.01, the 0.016 scaled-second wait lasts about 1.6 real seconds;
    /// stopping the Player's coroutines and disabling it keeps its abilities from resetting the
    /// time scale or moving the ship meanwhile.
    /// </summary>
    IEnumerator Death(){
        // Disabling the collider first stops further trigger hits from calling Damage again during
        // the sequence.
        GetComponent<Collider>().enabled = false;
        GetComponent<Renderer>().material.shader = hitShader;
        cameraEffects.ActivateZoomIn(45f);
        cameraEffects.Shake(0.2f, 0.2f);
        playerScript.StopAllCoroutines();
        playerScript.enabled = false;
        Time.timeScale = 0.01f;
        
        AudioManager.Instance.PlayAudioClip(AlarmAudioClip, 1f, 0.5f);

        float deathTimer = 0;
        // Yields before adding deltaTime, so the first frame's time, counted at the old scale, is
        // not included.
        while (deathTimer < deathTime){
            yield return null;
            deathTimer += Time.deltaTime;
        }

        GetComponent<Renderer>().material.shader = normalShader;
        cameraEffects.ActivateZoomOut();
        
        if(Explosion != null){
            Instantiate(Explosion, transform.position, transform.rotation);
            AudioManager.Instance.PlayAudioClip(DeathAudioClip, 1f, 0.8f);
        }
        DestroyParent();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // A dash, or its 0.15 s tail, destroys the enemy without costing health; otherwise the
            // player is hit and the enemy is destroyed too.
            if(playerScript.IsForwardDashing || playerScript.IsFireBallInvincible){
                AudioManager.Instance.PlayAudioClip(FlameDashHitAudioClip, 1f, 0.6f);
                other.SendMessage("DeathFlash");
                cameraEffects.Shake(0.3f, 0.2f);
            }else{
                Damage();
                other.SendMessage("DeathFlash");
            }
        }

        if (other.tag == "EnemyBullet")
        {
            // Either a roll or a dash, or their invincibility tails, absorbs enemy bullets.
            if(playerScript.IsBarrelRolling || playerScript.IsBarrelRollInvincible){
                Destroy(other.gameObject);
            }else if(playerScript.IsForwardDashing || playerScript.IsFireBallInvincible){
                Destroy(other.gameObject);
            }else{
                Damage();
            }
        }

        if(other.tag == "Boss" || other.tag == "BossHealth")
        {
            // Bosses are damaged only during the dash itself; the invincibility tail doesn't apply
            // here, so touching a boss then costs health.
            if(playerScript.IsForwardDashing){
                 other.SendMessage("Recoil", SendMessageOptions.DontRequireReceiver);
                other.SendMessage("Hit", SendMessageOptions.DontRequireReceiver);
            }else{
                Damage();
            }
        }
    }
    
    void Damage(){
        AudioManager.Instance.PlayAudioClip(HitAudioClip, 1f, 0.6f);
        Health--;
        StartCoroutine(Flash());
        // The exact check against zero starts Death once, as health passes from 1 to 0.
        if(Health == 0)
        {
            StartCoroutine(Death());
        }
    }

    /// <summary>
    /// Climbs to the topmost transform and destroys that root object, taking any siblings of the
    /// ship with it.
    /// </summary>
    void DestroyParent()
	{
		Transform parent = transform;
		while(parent.parent != null)
		{
			parent = parent.parent;
		}
		Destroy(parent.gameObject);
	}
}
