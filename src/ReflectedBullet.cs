using UnityEngine;

public class ReflectedBullet : MonoBehaviour {

    GameObject nearestObject;

	// Use this for initialization
	void Start () {
		FindNearestEnemy();
	}

    /// <summary>
    /// Picks the closest of enemies and boss health targets by squared distance. If none exist,
    /// nearestObject stays null and the search repeats every frame.
    /// </summary>
    void FindNearestEnemy(){
        GameObject[] gameObjects;
        gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] gameObjects2;
        gameObjects2 = GameObject.FindGameObjectsWithTag("BossHealth");
        var dist = Mathf.Infinity;
        for(var i = 0; i < gameObjects.Length; i++){
            var diff = (gameObjects[i].transform.position - transform.position).sqrMagnitude;
            if(diff < dist){ 
                dist = diff;
                nearestObject = gameObjects[i];
            }
        }
        for(var i = 0; i < gameObjects2.Length; i++){
            var diff = (gameObjects2[i].transform.position - transform.position).sqrMagnitude;
            if(diff < dist){ 
                dist = diff;
                nearestObject = gameObjects2[i];
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(nearestObject != null){
            transform.LookAt(nearestObject.transform.position);
        }else{
            FindNearestEnemy();
        }

	}
}
