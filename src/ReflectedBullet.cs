/*
 * Steers a reflected bullet toward the closest enemy or boss health object by rotating it to face
 * the target each frame. When the target is gone, it searches again.
 */
using UnityEngine;

public class ReflectedBullet : MonoBehaviour {

    GameObject nearestObject;

	// Use this for initialization
	void Start () {
		FindNearestEnemy();
	}

    /// <summary>
    /// Squared distances are compared to avoid square roots. Enemies are checked before boss
    /// healths, and a tie keeps the earlier one; with no candidates, nearestObject stays null.
    /// </summary>
    void FindNearestEnemy(){
        GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] bossHealths;
        bossHealths = GameObject.FindGameObjectsWithTag("BossHealth");
        var dist = Mathf.Infinity;
        for(var i = 0; i < enemies.Length; i++){
            var diff = (enemies[i].transform.position - transform.position).sqrMagnitude;
            if(diff < dist){ 
                dist = diff;
                nearestObject = enemies[i];
            }
        }
        for(var i = 0; i < bossHealths.Length; i++){
            var diff = (bossHealths[i].transform.position - transform.position).sqrMagnitude;
            if(diff < dist){ 
                dist = diff;
                nearestObject = bossHealths[i];
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Unity's null test is also true once the target is destroyed, which triggers a new search
        // on the next check.
        if(nearestObject != null){
            transform.LookAt(nearestObject.transform.position);
        }else{
            FindNearestEnemy();
        }

	}
}
