using UnityEngine;

/// <summary>
/// When the enemy leaves the bounding box, it adds its root object to its spawner's queue, hides
/// that root, and destroys it after a delay.
/// </summary>
public class EnemyRespawn : MonoBehaviour {

	private GameObject mySpawner;
	public GameObject MySpawner {
		get {
			return mySpawner;
		}
		set {
			mySpawner = value;
		}
	}

	private GameObject parentSpawner;

	private float yRotation;
	private Transform parent;


	//Flicker FIX! Logic: so since the spawner is what sends a call to respawn the enemy that left, i.e. ItemDropExitingBox, we need to make sure only one respawn is called/sent out - one enemy going out of the bounds, one new enemy should be sent.
	private bool isRespawned; 
	
	// Use this for initialization
	void Start () {
		parentSpawner = GameObject.FindGameObjectWithTag ("ParentSpawner");
		
		//Gets the current Y Rotation we are facing before we remove this asset
		yRotation = transform.eulerAngles.y;
		
		FindParent ();
		
		//if it is a mini spawner, we need to feed the PARENT (proper) spawner to the enemies that are spawned - because we cannot have them spawned with a mini spawner, since it either is destroyed - and thus we cannot access its variables.
		if (mySpawner != null && mySpawner.CompareTag("MiniSpawner")) {
			// The mini spawner must carry EnemyRespawn with MySpawner already set, because the
			// link is followed only once, here.
			mySpawner = MySpawner.GetComponent<EnemyRespawn>().MySpawner;
		}
		isRespawned = false;
	}
	
	// Respawn logic
	void RespawnLater() {
		if (mySpawner != null && parentSpawner != null && !isRespawned) {
			Spawner spawnerScript = MySpawner.GetComponent<Spawner> ();
			// The root object, its respawn time and its facing are appended together, so all three
			// share one index.
			spawnerScript.Enemies.Add (parent.gameObject);
			
			// Has to wait however long needed until the enemy is allowed to be respawned. So instead of calles spawnTimeVariable, our RespawnLater calls this instead - we assume we are keeping track of everyones time, despite their individual spawnTimeVariable
			float respawnTime = parentSpawner.GetComponent<ParentSpawner>().GetRespawnTime();
			float spawnTime = parentSpawner.GetComponent<ParentSpawner>().CurrentSpawnTime;
			
			spawnerScript.SpawnTimes.Add (respawnTime);
			spawnerScript.YRotation.Add (yRotation);
			
			// Inserted some extra buffer, because if we last a time of 0, our enemies might still be around. Thus the .5f buffer
			float respawnMinusSpawnTime = (respawnTime - spawnTime); // in case the spawn time has elasped beyond the respawn time
			
			if (respawnMinusSpawnTime < 0) {
				//so we respawn in the remaining time, not before the player finishes the level
				Destroy (parent.gameObject, 0.5f);
			} else {
				//Let us delete the enemy to be respawned at a later time in the spawner array
				Destroy (parent.gameObject, respawnMinusSpawnTime + 0.5f);
			}
			
			// Deactivating hides the enemy at once while destruction waits. isRespawned keeps
			// repeated exits from queuing it twice.
			parent.gameObject.SetActive(false);
			isRespawned = true;
		} else {
			print ("Failed to respawn");
		}
	}
	
	// Find the highest parent
	void FindParent() {
		parent = transform;
		
		while (parent.parent != null) {
			parent = parent.parent;
		}
	}
}
