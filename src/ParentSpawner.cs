using UnityEngine;

/// <summary>
/// The level's spawn clock. It counts scaled time from the level's start, as the Spawners' own
/// timers do, and tells when an enemy that has left the play area comes back.
/// </summary>
public class ParentSpawner : MonoBehaviour
{
    const float respawnDelay = 3f;

    float currentSpawnTime;

    public float CurrentSpawnTime { get { return currentSpawnTime; } }

    void Update()
    {
        currentSpawnTime += Time.deltaTime;
    }

    public float GetRespawnTime()
    {
        return currentSpawnTime + respawnDelay;
    }
}
