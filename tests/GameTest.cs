// Helpers shared by the tests: each test starts a scene of the example on the engine stand-in.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every helper is static and works on the one running engine and the shared prefabs map, so tests
/// must run one at a time, as the assembly attribute above sets.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Keyed by name over the enemies of every spawner in the level; Distinct drops a prefab listed
    /// by several spawners, and ToDictionary throws if two different objects share a name.
    /// </summary>
    protected static Dictionary<string, GameObject> prefabs;

    protected static void Begin(int level)
    {
        Scenes.Register();
        // Prefs are cleared before the start so a guest choice or enabled model saved by an
        // earlier test doesn't carry over.
        Engine.PrefsFile = null;
        PlayerPrefs.DeleteAll();
        Engine.Start(level);
        prefabs = All<Spawner>().SelectMany(s => s.Enemies).Distinct().ToDictionary(o => o.name);
    }

    // A level whose ship has glided in and whose spawners are still.
    protected static void Ready(int level = 1)
    {
        Begin(level);
        // With ParentSpawner off no enemies arrive, and the 1.2 s wait covers the ship's glide-in.
        Find("ParentSpawner").SetActive(false);
        Run("wait 1.2");
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line, TextWriter.Null);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static T[] All<T>() => Engine.Roots().SelectMany(o => o.GetComponentsInChildren<T>()).ToArray();
    /// <summary>
    /// Looks only at active root objects, so children and deactivated enemies are not counted.
    /// </summary>
    protected static GameObject[] Named(string name) => Engine.Roots().Where(o => o.name == name && o.activeSelf).ToArray();
    protected static Player Ship => Get<Player>("Player");
    protected static Vector3 ShipAt => Find("Player").transform.position;
    protected static GameObject Drone => prefabs["Drone"];
    protected static GameObject EnemyBullet => Drone.GetComponent<BulletHell>().Bullet;

    /// <summary>
    /// Objects are placed at height 0; the default yaw of 180 faces toward -z, as the spawned
    /// drones do.
    /// </summary>
    protected static GameObject Spawn(GameObject prefab, float x, float z, float yRotation = 180) =>
        (GameObject)Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.Euler(0, yRotation, 0));

    protected static void Frame() => Engine.Frame(Commands.FrameTime);

    protected static void Shoot(GameObject target)
    {
        Spawn(Ship.Bullet, target.transform.position.x, target.transform.position.z);
        // One frame is enough for the bullet placed on the target to register a hit.
        Frame();
    }
}
