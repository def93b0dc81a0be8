/*
 * Checks enemy behaviour by playing a level in real time: killed enemies drop energy that flies to
 * the ship and grows the energy bar, energy stops at 100, spawners release on a schedule, enemies
 * that leave the play area return through their spawner, enemies fire volleys, turrets answer hits
 * with homing missiles behind a shield, and enemies follow their movement patterns. Each test
 * starts a level with Begin or Ready, places prefabs with Spawn, advances the clock with Run("wait
 * …") or Frame, and then asserts on what is left in the scene. A destroyed object is checked by
 * comparing its reference with null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void KilledEnemyDropsEnergyThatIsPulledInAndCaught()
    {
        Ready();
        // Placed six units straight ahead of the ship, so the ship's own fire kills the drone
        // within the 0.3 s wait.
        GameObject drone = Spawn(Drone, 0, ShipAt.z + 6);
        Run("wait 0.3");
        Assert.True(drone == null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Energy").Length);
        Run("wait 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Energy"));
        // 31 is the 25 the ship holds after Ready plus 3 for each of the two drops, the same 3 per
        // pickup that turns nine pickups into 27 in ShipTests.
        Assert.Equal(31f, Ship.EnergyAmount);
        Transform bar = Find("EnergyBar").transform;
        // The bar's width is the energy fraction times 1.6: 0.31 × 1.6 = 0.496.
        Assert.Equal(0.31f * 1.6f, bar.localScale.x, 3);
        // The left edge stays at -0.8 however wide the bar is, so the bar grows to the right: with
        // width 0.496 its centre sits at -0.552.
        Assert.Equal(-0.8f, bar.localPosition.x - bar.localScale.x / 2, 3);
        Assert.NotNull(Find("EnergyAudioClip"));
    }

    [Fact]
    public void EnergyStopsAt100AndAnEnemyLeavingTheBoxDropsNone()
    {
        // Begin, not Ready, so the spawners stay live and the test also shows that their enemies
        // do not stop the clamp.
        Begin(1);
        Run("wait 1.2");
        GameObject energy = Drone.GetComponent<ItemDrop>().Items[0];
        // Thirty pickups at 3 each on top of 25 would make 115, and the total is held at 100.
        for (int i = 0; i < 30; i++) Spawn(energy, ShipAt.x, ShipAt.z);
        Run("wait 0.1");
        Assert.Equal(100f, Ship.EnergyAmount);
        // Placed at the far side of the box with a spawner assigned: within 1 s it is deactivated,
        // and 3 s later it is destroyed.
        GameObject leaving = Spawn(Drone, 12, -37);
        leaving.GetComponent<EnemyRespawn>().MySpawner = Find("DroneSpawner");
        Run("wait 1");
        Assert.False(leaving.activeSelf);
        Run("wait 3");
        Assert.True(leaving == null);
        // Only energy beyond x 6, near where the leaver was placed, is checked, so drops from
        // drones the ship kills elsewhere don't count.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Energy"), e => e.transform.position.x > 6);
    }

    [Fact]
    public void SpawnersReleaseOnTimeAndEnemiesThatLeaveComeBackFromTheirSpawner()
    {
        Begin(1);
        Run("wait 0.9");
        // The first drone appears between 0.9 and 1.1 s after the start, facing yaw 180, toward
        // -z.
        Assert.Empty(Named("Drone(Clone)"));
        Run("wait 0.2");
        GameObject first = Assert.Single(Named("Drone(Clone)"));
        Assert.Equal(180f, first.transform.eulerAngles.y, 1);
        Run("wait 1.42");
        // By about 2.5 s another drone has been released at yaw 165.
        Assert.Contains(Named("Drone(Clone)"), d => System.Math.Abs(d.transform.eulerAngles.y - 165f) < 0.1f);
        Spawner mini = Get<Spawner>("MiniSpawnerSpawner");
        Run("wait 4.2");
        // The mini spawner's drone appears on the left, beyond x -7, and its EnemyRespawn points
        // back to that spawner.
        GameObject released = Assert.Single(Named("Drone(Clone)"), d => d.transform.position.x < -7);
        Assert.Equal(mini.gameObject, released.GetComponent<EnemyRespawn>().MySpawner);
        // The bullet is placed outside the box; by the later check it has been destroyed.
        GameObject bullet = Spawn(EnemyBullet, 12, -37);
        GameObject weaver = Spawn(prefabs["Weaver"], 12, -37);
        weaver.GetComponent<EnemyRespawn>().MySpawner = Find("DroneSpawner");
        Run("wait 3.5");
        // The weaver's respawned copy is an instance of the instance, hence the doubled "(Clone)",
        // and it still carries its Fin child.
        Assert.Contains(Assert.Single(Named("Weaver(Clone)(Clone)")).GetComponentsInChildren<Transform>(), t => t.name == "Fin");
        Run("wait 10.5");
        Assert.True(bullet == null);
        Assert.False(released.activeSelf);
        // A drone that leaves is deactivated and handed back to its spawner's Enemies list.
        Assert.Contains(released, mini.Enemies);
        Run("wait 3");
        // Three seconds later its spawner releases a copy of it, named with the doubled suffix,
        // from the upper left.
        Assert.Contains(Named("Drone(Clone)(Clone)"), d => d.transform.position.x < -7 && d.transform.position.z > 25);
    }

    [Fact]
    public void EnemiesFireVolleysAndATurretHitEnoughAnswersWithHomingMissiles()
    {
        Ready();
        Spawn(Drone, 12, 20);
        Run("wait 0.15");
        // The drone fires in pairs: none by 0.15 s, two by 0.55 s and four by 1.1 s.
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));
        Run("wait 0.4");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("EnemyBullet").Length);
        Run("wait 0.55");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("EnemyBullet").Length);

        GameObject turret = Spawn(prefabs["Turret"], -12, 10);
        Run("wait 0.1");
        for (int i = 0; i < 3; i++)
        {
            // Missiles appear only after the third hit, so none may exist before any of the first
            // three shots.
            Assert.Empty(Named("HomingMissile(Clone)"));
            Shoot(turret);
        }
        GameObject[] missiles = Named("HomingMissile(Clone)");
        Assert.Equal(2, missiles.Length);
        // Each of the three bullets cost the turret one point of health.
        Assert.Equal(9, turret.GetComponent<EnemyHealth>().Health);
        Vector3 before = missiles[0].transform.forward;
        Run("wait 1");
        Vector3 toShip = Vector3.Normalize(ShipAt - missiles[0].transform.position);
        // Steering is measured as the cosine between the missile's heading and the direction to
        // the ship, which must grow over one second.
        Assert.True(Vector3.Dot(missiles[0].transform.forward, toShip) > Vector3.Dot(before, toShip));

        GameObject shield = turret.GetComponentInChildren<Shield>().gameObject;
        // A ship bullet placed on the shield is destroyed within two frames and leaves the
        // turret's health unchanged.
        GameObject blocked = Spawn(Ship.Bullet, shield.transform.position.x, shield.transform.position.z);
        Frame();
        Frame();
        Assert.True(blocked == null);
        Assert.Equal(9, turret.GetComponent<EnemyHealth>().Health);
    }
}

public class PatternTests : GameTest
{
    [Fact]
    public void EnemiesMoveByTheirPatterns()
    {
        Ready();
        GameObject raven = Spawn(prefabs["Raven"], -10, 20);
        // The first DirectionalMovementList under the raven moves on its own, so its position is
        // checked apart from the body's.
        Transform wing = raven.GetComponentsInChildren<DirectionalMovementList>()[0].transform;
        GameObject weaver = Spawn(prefabs["Weaver"], 10, 20);
        GameObject observer = Spawn(prefabs["Observer"], ShipAt.x + 4, 20);
        Run("wait 1");
        Assert.Equal(20f, raven.transform.position.z, 3);
        // The wing has moved off -8.5 while the body held z 20.
        Assert.NotEqual(-8.5f, wing.position.x);
        // Compared to zero decimal places, so x anywhere from 4.5 to 5.5 passes.
        Assert.Equal(5f, weaver.transform.position.x, 0);
        // The observer's tail rotation stays off for the first second and is on by 3.5 s.
        Assert.False(observer.GetComponent<Observer>().TailRotation.enabled);
        Run("wait 2.5");
        Assert.InRange(weaver.transform.position.x, 7f, 8f);
        Assert.True(observer.GetComponent<Observer>().TailRotation.enabled);
        Run("wait 0.5");
        // After holding still for 3.5 s, the raven dives below z 5 within another half second.
        Assert.True(raven.transform.position.z < 5);
    }
}
