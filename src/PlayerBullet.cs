/*
 * Moves a player bullet along its direction, using unscaled time while the player's time slow runs
 * so shots keep full speed, and scaled time otherwise or when no player was found.
 */
using UnityEngine;

public class PlayerBullet : Bullet {
    
    Player player;

	protected override void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		base.Start();
	}

    protected override void Update ()
    {
        // Unity's null check also catches a destroyed player, so bullets keep flying on scaled
        // time after death.
        if(player != null){
            if(player.IsTimeSlow){
                this.position += this.direction * this.Speed * Time.unscaledDeltaTime;
            }else{
                this.position += this.direction * this.Speed * Time.deltaTime;
            }
        }else{
            this.position += this.direction * this.Speed * Time.deltaTime;
        }    
        transform.position = position;
    }
}
