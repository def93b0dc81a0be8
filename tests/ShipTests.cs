/*
 * Checks the player's ship and its abilities: the glide-in, following a drag, banking, staying on
 * screen and firing, the double-tap ability menu and its energy rule, the barrel roll that sends
 * enemy bullets back, the flame dash and the time slow. Each test begins from Ready, where the
 * ship has arrived and holds 25 energy, then drives it with drags, taps and touches added to
 * Engine.Touches. The ship's bullets are measured across one Frame to show that they move at the
 * same rate per frame with and without time slow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests : GameTest
{
    [Fact]
    public void ShipGlidesInFollowsTheFingerBanksStaysOnScreenAndFires()
    {
        Ready();
        Transform ship = Find("Player").transform;
        // After Ready the ship has glided in to z between -24 and -22.
        Assert.InRange(ship.position.z, -24f, -22f);
        Run("drag 10 0 0.3");
        // A 10-pixel drag over 0.3 s moves the ship 3 to 4 units to the right.
        Assert.InRange(ship.position.x, 3f, 4f);
        // A touch moving right, added straight to the input for one frame, banks the ship: z
        // between 300° and 310° is a roll of 50° to 60° the negative way.
        Engine.Touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0), deltaTime = Commands.FrameTime });
        Frame();
        Assert.InRange(ship.eulerAngles.z, 300f, 310f);
        Run("drag 40 0 2");
        // A long drag stops the ship at x 15, and the camera follows only to x 1.2.
        Assert.Equal(15f, ship.position.x, 2);
        Assert.Equal(1.2f, Camera.main.transform.position.x, 1);
        GameObject bullet = GameObject.FindGameObjectsWithTag("PlayerBullet").Last();
        float z = bullet.transform.position.z;
        Frame();
        // The newest player bullet moves 40/60 of a unit in one frame.
        Assert.Equal(40f / 60f, bullet.transform.position.z - z, 3);
    }

    [Fact]
    public void DoubleTapOpensTheAbilityMenuAndClosesIt()
    {
        Ready();
        Run("doubletap Player");
        // A double tap slows time to 0.01, opens the ability menu and zooms to 45° within 1 s; a
        // second one undoes all three.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.NotNull(Find("Abilities"));
        Run("wait 1");
        Assert.Equal(45f, Camera.main.fieldOfView, 0);
        Run("doubletap Player");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("Abilities"));
        Run("wait 1.5");
        Assert.Equal(60f, Camera.main.fieldOfView, 0);
    }

    [Fact]
    public void AbilityMenuNeeds25EnergyWaitsForTheAbilityAndLightsButtonsFrom25()
    {
        Ready();
        Run("doubletap Player");
        // With the 25 energy left by Ready the time-slow button is lit at alpha 0.75.
        Assert.Equal(0.75f, Get<Renderer>("TimeSlowButton").material.color.a);
        Run("tap TimeSlowButton", "doubletap Player");
        // Time slow spends all 25, so the next double tap opens no menu, and the barrel-roll
        // button is dimmed to 0.25.
        Assert.Equal(0f, Ship.EnergyAmount);
        Assert.Null(Find("Abilities"));
        Assert.Equal(0.25f, Ship.BarrelRollButton.GetComponent<Renderer>().material.color.a);
        GameObject energy = Drone.GetComponent<ItemDrop>().Items[0];
        // Nine pickups at 3 each make 27.
        for (int i = 0; i < 9; i++) Spawn(energy, ShipAt.x, ShipAt.z);
        Run("wait 0.1");
        // Mid-shake under time slow, the energy bar shakes about its place rather than wandering off.
        Assert.InRange(Vector3.Distance(Find("EnergyBarHolder").transform.localPosition, new Vector3(0, 5, 10)), 0.001f, 0.18f);
        Run("doubletap Player");
        // With 27 energy, more than the 25 needed, the menu still stays shut while time slow runs
        // at 0.1.
        Assert.Equal(27f, Ship.EnergyAmount);
        Assert.Null(Find("Abilities"));
        Assert.Equal(0.1f, Time.timeScale);
        // Once time slow has ended, the menu opens again.
        Run("wait 3.5", "doubletap Player");
        Assert.NotNull(Find("Abilities"));
    }

    [Fact]
    public void BarrelRollSpendsEnergyRollsAndSendsEnemyBulletsBack()
    {
        Ready();
        GameObject turret = Spawn(prefabs["Turret"], 10, -10);
        Run("doubletap Player", "tap BarrelRollButton", "wait 0.2");
        Assert.Equal(0f, Ship.EnergyAmount);
        Assert.True(Ship.IsBarrelRolling);
        // The barrel roll spends all 25 and runs time between 0.3 and 0.9 of normal.
        Assert.InRange(Time.timeScale, 0.3f, 0.9f);
        // An enemy bullet 2.5 units ahead is turned into a ReflectedBullet within 0.05 s.
        Spawn(EnemyBullet, ShipAt.x, ShipAt.z + 2.5f);
        Run("wait 0.05");
        Assert.Single(GameObject.FindGameObjectsWithTag("ReflectedBullet"));
        Run("wait 1.5");
        Assert.False(Ship.IsBarrelRolling);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(6, turret.GetComponent<EnemyHealth>().Health);
        // The ship keeps all 3 health after the roll.
        Assert.Equal(3, Get<PlayerHealth>("Player").Health);
    }

    [Fact]
    public void FlameDashSurgesAndKillsTheEnemiesItTouchesUnharmed()
    {
        Ready();
        float z = ShipAt.z;
        // Placed just right of and ahead of the ship, where the dash passes.
        GameObject drone = Spawn(Drone, 2.1f, z + 5);
        Run("doubletap Player", "tap FireBallButton");
        Assert.Equal(0f, Ship.EnergyAmount);
        Run("wait 0.3");
        Assert.True(Ship.IsForwardDashing);
        Assert.True(ShipAt.z > z + 2);
        // The flame grows wider than 0.3 while the dash kills the drone.
        Assert.True(Find("Flame").transform.localScale.x > 0.3f);
        Assert.True(drone == null);
        Assert.NotNull(Find("FlameDashHitAudioClip"));
        Run("wait 1.5");
        Assert.False(Ship.IsForwardDashing);
        Assert.Null(Find("Flame"));
        // After the dash the ship is back at its starting z, compared to zero decimal places.
        Assert.Equal(z, ShipAt.z, 0);
        Assert.Equal(3, Get<PlayerHealth>("Player").Health);
    }

    [Fact]
    public void TimeSlowRunsTheWorldAtATenthWhileTheShipKeepsFullSpeed()
    {
        Ready();
        MotionBlur blur = Camera.main.GetComponent<MotionBlur>();
        Run("doubletap Player", "tap TimeSlowButton", "wait 0.5");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(blur.extraBlur);
        // Time slow turns the extra blur on at 0.3 and leaves PlayerBlur copies behind the ship.
        Assert.Equal(0.3f, blur.blurAmount);
        Assert.NotEmpty(Named("PlayerBlur(Clone)"));
        GameObject bullet = GameObject.FindGameObjectsWithTag("PlayerBullet").Last();
        float z = bullet.transform.position.z;
        Frame();
        // Though the world runs at a tenth, a player bullet still moves 40/60 per frame, as at
        // normal speed.
        Assert.Equal(40f / 60f, bullet.transform.position.z - z, 3);
        Run("wait 3");
        // Time slow ends within 3.5 s, turning the blur off; the blur copies are gone half a
        // second later.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(blur.extraBlur);
        Assert.Equal(0f, blur.blurAmount);
        Run("wait 0.5");
        Assert.Empty(Named("PlayerBlur(Clone)"));
    }
}
