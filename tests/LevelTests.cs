/*
 * Checks the level's course from first kill to its end: kills counted on a three-digit display,
 * winning after six kills, two bosses, damage and death, the game-over menu's Retry and Quit,
 * audio clips, and the camera's zoom, shake and follow. Tests drive the game through GameTest's
 * helpers and read each digit of the count through Shown. Die drains the ship's three health
 * points and waits for the game-over menu so the menu tests can begin from it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// A digit holder shows its value as the name of its single child; GetComponentsInChildren
    /// lists the holder first, so Skip(1) drops it, and Single throws unless exactly one child is
    /// left.
    /// </summary>
    static int Shown(string digit) => int.Parse(Find(digit).GetComponentsInChildren<Transform>().Skip(1).Single().name);

    [Fact]
    public void KillsAreCountedAndTheLastOneWinsTheLevel()
    {
        Ready();
        AudioSource song = Get<AudioSource>("BackgroundSong");
        for (int i = 1; i <= 6; i++)
        {
            GameObject drone = Spawn(Drone, 10, 0);
            Shoot(drone);
            // One hit takes the drone to 1 health and switches it to the self-illuminated shader,
            // so each drone dies on its second shot.
            Assert.Equal(1, drone.GetComponent<EnemyHealth>().Health);
            Assert.Equal("Self-Illumin/Diffuse", drone.GetComponent<Renderer>().material.shader.name);
            Shoot(drone);
            Run("wait 0.1");
            Assert.True(drone == null);
            Assert.Equal(i, Shown("Ones"));
        }
        // The sixth kill wins level 1 and sets ModelEnabled0, a key of the same kind the menu
        // reads to show a reward model.
        Assert.Equal(1, PlayerPrefs.GetInt("ModelEnabled0", 0));
        // The song is silent right after the win, and VictorySong starts within 2 s.
        Assert.False(song.isPlaying);
        Run("wait 2");
        Assert.True(song.isPlaying);
        Assert.Equal("VictorySong", song.clip.name);
        Assert.Equal(Vector3.zero, Find("Victory").transform.localPosition);
        // The backdrop has started to fade in but is still mostly clear.
        Assert.InRange(Get<Renderer>("VictoryBackdrop").material.color.a, 0.01f, 0.2f);
    }

    [Fact]
    public void CountShowsThreeDigitsAndDyingEnemiesAndWinsCountOnce()
    {
        Ready();
        Spawn(Drone, 10, 0);
        Spawn(Ship.Bullet, 10, 0);
        Spawn(Ship.Bullet, 10, 0);
        Spawn(Ship.Bullet, 10, 0);
        Run("wait 0.2");
        // Three bullets fired at once still count as a single kill.
        Assert.Equal(1, Shown("Ones"));
        AudioSource song = Get<AudioSource>("BackgroundSong");
        GameObject counter = Find("USGsDestroyed");
        // 122 more increments make 123, shown as 1, 2, 3.
        for (int i = 1; i < 123; i++) counter.SendMessage("IncrementNumDestroyed");
        Assert.Equal(new[] { 1, 2, 3 }, new[] { Shown("Hundreds"), Shown("Tens"), Shown("Ones") });
        Run("wait 2.5");
        Assert.True(song.isPlaying);
        for (int i = 0; i < 900; i++) counter.SendMessage("IncrementNumDestroyed");
        // 123 + 900 = 1023, and the display holds at 9, 9, 9.
        Assert.Equal(new[] { 9, 9, 9 }, new[] { Shown("Hundreds"), Shown("Tens"), Shown("Ones") });
        Assert.True(song.isPlaying);
    }

    [Fact]
    public void BossChasesTheShipSpeaksRecoilsFromADashAndDiesThroughItsEye()
    {
        Ready();
        GameObject boss = Spawn(prefabs["MotherBrain"], 10, 0);
        GameObject eye = boss.GetComponentInChildren<EnemyHealth>().gameObject;
        Run("wait 2.5");
        // Placed at (10, 0), the boss closes to about 20 units from the ship within 2.5 s.
        Assert.InRange(Vector3.Distance(boss.transform.position, ShipAt), 19f, 21f);
        Assert.Null(Find("AlienVoice"));
        Run("wait 6");
        // The AlienVoice object appears only between 2.5 and 8.5 s.
        Assert.NotNull(Find("AlienVoice"));
        boss.transform.position = ShipAt + new Vector3(3.8f, 0, 6);
        float bossZ = boss.transform.position.z;
        // A double tap opens the ability menu, the tap starts the flame dash, and 0.3 s covers the
        // contact with the boss.
        Run("doubletap Player", "tap FireBallButton", "wait 0.3");
        Assert.True(boss.transform.position.z > bossZ + 3);
        // The dash pushes the boss more than 3 units back and costs its eye 1 to 3 health while
        // the ship keeps all 3.
        Assert.InRange(eye.GetComponent<EnemyHealth>().Health, 7, 9);
        Assert.Equal(3, Get<PlayerHealth>("Player").Health);
        // Moved into the ship's line of fire so bullets finish the eye; the boss's death counts as
        // one kill.
        boss.transform.position = new Vector3(0, 0, 0);
        Run("wait 3");
        Assert.True(boss == null);
        Assert.Equal(1, Shown("Ones"));
    }

    [Fact]
    public void ProtoBossDiesThroughItsCore()
    {
        Ready(2);
        GameObject boss = Spawn(prefabs["ProtoBoss"], 0, 20);
        Run("wait 0.5");
        // On level 2 the ProtoBoss moves from z 20 to 27 within half a second, then dies within 2
        // s.
        Assert.Equal(27f, boss.transform.position.z, 1);
        Run("wait 2");
        Assert.True(boss == null);
        Assert.Equal(1, Shown("Ones"));
    }

    [Fact]
    public void HitsCostHealthAndDeathBringsUpTheGameOverMenu()
    {
        Ready();
        Spawn(EnemyBullet, ShipAt.x, ShipAt.z);
        Frame();
        // One enemy bullet takes the ship from 3 to 2 health and switches it to the
        // self-illuminated shader.
        Assert.Equal(2, Get<PlayerHealth>("Player").Health);
        Assert.Equal("Self-Illumin/Diffuse", Get<Renderer>("Player").material.shader.name);
        Spawn(Drone, ShipAt.x + 2, ShipAt.z);
        Run("wait 0.5");
        // A drone two units beside the ship costs it one more point within half a second.
        Assert.Equal(1, Get<PlayerHealth>("Player").Health);
        Spawn(EnemyBullet, ShipAt.x, ShipAt.z);
        Frame();
        // The killing hit drops the time scale to 0.01.
        Assert.Equal(0.01f, Time.timeScale);
        Spawn(EnemyBullet, ShipAt.x, ShipAt.z);
        Run("wait 1");
        // The extra bullet after the killing one leaves health at 0, not below.
        Assert.Equal(0, Get<PlayerHealth>("Player").Health);
        // The camera zooms in during the death.
        Assert.True(Camera.main.fieldOfView < 50);
        Run("wait 1");
        Assert.Null(Find("Player"));
        Assert.Single(Named("Explosion(Clone)"));
        Assert.Single(Named("AlarmAudioClip"));
        Assert.Equal("DeathSong", Get<AudioSource>("BackgroundSong").clip.name);
        Run("wait 2");
        // After 2 more seconds time runs at full speed again and the game-over menu sits at its
        // panel's origin.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Vector3.zero, Find("GameOverMenu").transform.localPosition);
        Assert.InRange(Get<Renderer>("Backdrop").material.color.a, 0.01f, 0.3f);
        Assert.True(Find("1").activeSelf);
    }

    /// <summary>
    /// Three bullets, each followed by two frames, take the ship from 3 to 0; the 4 s wait lets the
    /// game-over menu arrive.
    /// </summary>
    static void Die()
    {
        for (int i = 0; i < 3; i++)
        {
            Spawn(EnemyBullet, ShipAt.x, ShipAt.z);
            Frame();
            Frame();
        }
        Run("wait 4");
    }

    [Fact]
    public void RetryReloadsTheLevelAndQuitGoesBackToTheMenuEachOnce()
    {
        Ready();
        Die();
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        // Console output is captured because the interstitial notice is only printed, then
        // restored in finally for the other tests.
        Console.SetOut(printed);
        try
        {
            // Retry and Quit are clicked in the same run; only Retry counts, so the level stays 1.
            Run("click Retry", "click Quit", "wait 0.5");
            Assert.Equal(1, Application.loadedLevel);
            // At 0.5 s the menu is still up; by 0.7 s the level has reloaded, which full health
            // shows, since loadedLevel is 1 both times.
            Assert.NotNull(Find("Retry"));
            Run("wait 0.2");
            Assert.Equal(1, Application.loadedLevel);
            Assert.Equal(3, Get<PlayerHealth>("Player").Health);
            Assert.NotNull(Find("RetryAudioClip"));
            Assert.Contains("Advertisement: interstitial shown", printed.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
        // The reloaded level starts with its spawners live, so they are switched off again as
        // Ready does.
        Find("ParentSpawner").SetActive(false);
        Run("wait 1.2");
        Die();
        // In the reverse order Quit wins, and the game returns to level 0, the main menu.
        Run("click Quit", "click Retry", "wait 0.7");
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Find("QuitAudioClip"));
    }

    [Fact]
    public void ClipsPlayOnSourcesOfTheirOwnAndTheSongFollowsTimeScale()
    {
        Begin(0);
        Run("wait 1");
        Assert.True(Get<AudioSource>("StartUp").isPlaying);
        // The menu's StartUp clip plays at pitch 0.7 and its object is gone by 3 s.
        Assert.Equal(0.7f, Get<AudioSource>("StartUp").pitch);
        Run("wait 2");
        Assert.Null(Find("StartUp"));
        Ready();
        Run("doubletap Player");
        Frame();
        // The ability menu's time scale of 0.01 carries straight to the song's pitch.
        Assert.Equal(0.01f, Get<AudioSource>("BackgroundSong").pitch);
    }

    [Fact]
    public void CameraFollowsWithinItsRangeZoomsAndShakes()
    {
        Ready();
        CameraEffects effects = Camera.main.GetComponent<CameraEffects>();
        Transform camera = Camera.main.transform;
        effects.ActivateZoomIn(45);
        Run("wait 1");
        // ActivateZoomIn(45) reaches 45° within 1 s, and ActivateZoomOut returns to 60° within 1.5
        // s.
        Assert.Equal(45f, Camera.main.fieldOfView, 1);
        effects.ActivateZoomOut();
        Run("wait 1.5");
        Assert.Equal(60f, Camera.main.fieldOfView, 1);
        effects.Shake(0.5f, 0.2f);
        Frame();
        // Shaking tilts the camera off straight down; 0.3 s after the 0.2 s shake it points
        // straight down again to four places.
        Assert.NotEqual(0f, Vector3.Distance(camera.forward, -Vector3.up));
        Run("wait 0.3");
        Assert.Equal(0f, Vector3.Distance(camera.forward, -Vector3.up), 4);
        effects.FrenzyShake(0.5f, 10f);
        Run("wait 1");
        Assert.NotEqual(0f, Vector3.Distance(camera.forward, -Vector3.up));
        // A frenzy shake keeps a small tilt under 0.05 until DeactivateFrenzy, which restores it
        // in one frame.
        Assert.True(Vector3.Distance(camera.forward, -Vector3.up) < 0.05f);
        effects.DeactivateFrenzy();
        Frame();
        Assert.Equal(0f, Vector3.Distance(camera.forward, -Vector3.up), 4);
        // The width is set before Ready restarts the level, and reset in finally to the 540 the
        // other tests expect.
        Screen.width = 720;
        try
        {
            Ready();
            Run("drag 40 0 1");
            // On a 720-wide screen a 40-pixel drag leaves the camera at x 0.
            Assert.Equal(0f, Camera.main.transform.position.x, 3);
        }
        finally
        {
            Screen.width = 540;
        }
    }
}
