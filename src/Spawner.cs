/*
 * Spawns a queue of enemy prefabs at this object's position once their times pass on a scaled-time
 * timer. SpawnTimes runs in parallel with Enemies, and YRotation optionally overrides the yaw.
 * Spawned entries are removed from the lists, and the spawner can destroy itself when empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    public List<GameObject> Enemies;
    public List<float> SpawnTimes;
    public List<float> YRotation;

    float timer;
    public bool IsTimeRelative;
    public bool DestroyAfterSpawns = true;

    // Use this for initialization
    void Start()
    {
        timer = 0f;
    }

    /// <summary>
    /// Gives the spawned enemy's EnemyRespawn, if any child has one, a reference back to this
    /// spawner's object.
    /// </summary>
    void AssignSpawner(GameObject enemy){
        EnemyRespawn respawnScript = enemy.GetComponentInChildren<EnemyRespawn>();
        if(respawnScript != null){
            respawnScript.MySpawner = this.gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        for (int i = 0; i < Enemies.Count; i++){
            if (timer >= SpawnTimes[i]){
                // The spawn keeps this object's x and z rotation but uses the listed yaw instead.
                if (i < YRotation.Count){
                    Vector3 rotation = this.transform.eulerAngles;
                    rotation.y = YRotation[i];
                    GameObject enemy = Instantiate(Enemies[i], this.transform.position, Quaternion.Euler(rotation)) as GameObject;
                    enemy.SetActive(true);
                    AssignSpawner(enemy);
                    YRotation.RemoveAt(i);
                }else{
                    GameObject enemy = Instantiate(Enemies[i], this.transform.position, this.transform.rotation) as GameObject;
                    enemy.SetActive(true);
                    AssignSpawner(enemy);
                }
                Enemies.RemoveAt(i);
                SpawnTimes.RemoveAt(i);
                // Removing the entry shifts the rest down, so i is stepped back to check the
                // element now at the same index.
                i--;

                // A relative timer makes each time a gap from the previous spawn: times 1 and 2
                // spawn at 1 s and 3 s.
                if(IsTimeRelative){
                    timer = 0f;
                }
                
                if(Enemies.Count == 0 && DestroyAfterSpawns){
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
