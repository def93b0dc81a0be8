// The scenes the engine would load, built from the game's scripts: 0 is the menu, 1 and 2 are the
// levels of guest 0 and guest 1. Numbers are chosen so that a level can be played by typed commands.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Move = DirectionalMovementList.Direction;
using Axis = RotationalMovementList.RotationAxis;

public static class Scenes
{
    /// <summary>
    /// The position in Engine.Levels is the level number that Engine.Start and
    /// Application.LoadLevel take, so the menu is 0. The list is cleared first so a second call
    /// does not append duplicates. The lambdas put off each build until that level loads.
    /// </summary>
    public static void Register()
    {
        Engine.Levels.Clear();
        Engine.Levels.Add(Menu);
        Engine.Levels.Add(() => Level(1));
        Engine.Levels.Add(() => Level(2));
    }

    /// <summary>
    /// Parenting with worldPositionStays false makes x, y, z a position relative to the parent. The
    /// tag is set only when one is given, and the layer defaults to 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z, string tag = null, int layer = 0)
    {
        var o = new GameObject(name) { layer = layer };
        if (tag != null) o.tag = tag;
        if (parent != null) o.transform.SetParent(parent.transform, false);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Prefab(string name, string tag = null)
    {
        // Engine.Prefab sets the prefab flag on the new object; Engine.Clone builds fresh objects
        // and does not carry that flag to its copies.
        GameObject o = Engine.Prefab(name);
        if (tag != null) o.tag = tag;
        return o;
    }

    // Adds a script and gives each of its AudioClip fields a clip named after the field.
    static T Add<T>(GameObject o) where T : Component
    {
        T c = o.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(c, Clip(f.Name, f.Name.EndsWith("Song") ? 5 : 2));
        return c;
    }

    /// <summary>
    /// A mono clip at 44100 samples a second, so two seconds is 88200 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    // An object that is only seen. An enemy's part with no collider is never stripped off it by the
    // bounding box.
    static GameObject Part(GameObject o)
    {
        o.AddComponent<Renderer>();
        return o;
    }

    static GameObject Shape(GameObject o, float radius)
    {
        Part(o);
        // The sphere collider puts the object into the engine's trigger checks as well as giving
        // it a renderer.
        o.AddComponent<SphereCollider>().radius = radius;
        return o;
    }

    static GameObject Box(GameObject o, float x, float y, float z)
    {
        // Adds no renderer. Menu buttons made with Box alone have only the collider; Button adds a
        // renderer first through Part.
        o.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        return o;
    }

    static List<T> List<T>(params T[] items) => new List<T>(items);

    static GameObject MainCamera()
    {
        // Placed 60 units up and turned 90 degrees about X, the camera looks straight down with
        // screen up along +Z. The play field therefore lies in the XZ plane, and a larger z is
        // higher on screen. MainCamera is the tag Unity's Camera.main looks for.
        GameObject camera = Make("Main Camera", null, 0, 60, 0, "MainCamera");
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        return camera;
    }

    static GameObject Overlay(GameObject camera)
    {
        // As a child of the camera at local z 1, the overlay sits just in front of it and moves
        // with it.
        GameObject screen = Part(Make("ScreenTransition", camera, 0, 0, 1));
        Add<FadeInAndOut>(screen);
        Add<ScreenTransition>(screen);
        return screen;
    }

    static void Menu()
    {
        GameObject screen = Overlay(MainCamera());

        GameObject ship = Part(Make("Ship", null, 0, 0, -12));
        var fly = Add<DirectionalMovement>(ship);
        fly.Movement = DirectionalMovement.Direction.Up;
        fly.Speed = 30;
        fly.Duration = 2;
        fly.isGlobal = true;
        // The ship's flight is configured but starts disabled, so the ship stays in place until
        // some script enables it.
        fly.enabled = false;

        GameObject guests = Make("GuestSelection", null, 0, 0, 0);
        var selection = Add<GuestSelection>(guests);
        // Left and Right are collider boxes 24 units apart. The guests added below get renderers
        // but no colliders.
        selection.Left = Box(Make("Left", guests, -12, 0, 0), 4, 1, 4);
        selection.Right = Box(Make("Right", guests, 12, 0, 0), 4, 1, 4);
        for (int i = 0; i < 2; i++)
        {
            GameObject guest = Part(Make("Guest" + i, guests, 0, 0, 0));
            selection.Guests.Add(guest);
        }

        GameObject panel = Make("Panel", null, 0, 0, 0);
        Add<Transitions>(panel);
        // The title and the play button get opposite offScreenX values, 30 and -30, and the play
        // button's delay is 0.2 seconds longer.
        Slide(Make("Title", panel, 0, 0, 20), 30, 0.1f);
        GameObject playButton = Box(Make("Play", panel, 0, 0, -22), 8, 1, 4);
        Slide(playButton, -30, 0.3f);
        var play = Add<Play>(playButton);
        play.Player = ship;
        play.ScreenTransition = screen;
        play.GuestSelection = guests;

        for (int i = 0; i < 2; i++)
        {
            GameObject reward = Part(Make("Reward" + i, null, i == 0 ? -8 : 8, 0, 12));
            Add<EnableRewardModel>(reward).ModelNumber = i;
        }
    }

    static void Slide(GameObject o, float offScreenX, float delay)
    {
        var slide = Add<Transition>(o);
        slide.offScreenX = offScreenX;
        slide.overShootX = 2;
        slide.timeDelay = delay;
    }

    // The game over and victory menus: out of view until the game moves them to the camera.
    static GameObject EndMenu(string name, string prefix, GameObject camera, float x, string tag, GameObject screen)
    {
        // Under the camera, an x of 100 or -100 puts a menu far to one side of its view. Only
        // callers that pass a tag get one; the victory menu is given none.
        GameObject menu = Make(name, camera, x, 0, 0, tag);
        Add<GameOverMenu>(menu);
        GameObject backdrop = Part(Make(prefix + "Backdrop", menu, 0, 0, 10));
        Add<FadeInAndOut>(backdrop);
        GameObject retry = Box(Make(prefix + "Retry", menu, -1.5f, -1, 9), 2, 0.5f, 1);
        GameObject quit = Box(Make(prefix + "Quit", menu, 1.5f, -1, 9), 2, 0.5f, 1);
        var retryButton = Add<Retry>(retry);
        retryButton.ScreenTransition = screen;
        // Retry and Quit are each given the other's object, as well as the shared screen
        // transition.
        retryButton.Quit = quit;
        var quitButton = Add<Quit>(quit);
        quitButton.ScreenTransition = screen;
        quitButton.Retry = retry;
        return menu;
    }

    static GameObject Digits(string name, GameObject counter, float x)
    {
        GameObject digit = Make(name, counter, x, 0, 0);
        var d = Add<Digit>(digit);
        // Each place gets ten children named "0" to "9". Only "0" stays active, so the counter
        // starts at zero.
        d.Digits = Enumerable.Range(0, 10).Select(i => Make(i.ToString(), digit, 0, 0, 0)).ToArray();
        foreach (GameObject shown in d.Digits.Skip(1)) shown.SetActive(false);
        return digit;
    }

    static void Level(int level)
    {
        GameObject camera = MainCamera();
        Add<CameraEffects>(camera);
        Add<MotionBlur>(camera);
        // The energy bar and kill counter are children of the camera at local z 10, in front of
        // it, so they move with the view.
        GameObject bar = Make("EnergyBarHolder", camera, 0, 5, 10);
        Add<EnergyBarShake>(bar);
        GameObject fill = Part(Make("EnergyBar", bar, 0, 0, 0));
        Add<EnergyBar>(fill);
        GameObject counter = Make("USGsDestroyed", camera, 2.5f, 5, 10, "USGsDestroyed");
        var kills = Add<USGsDestroyed>(counter);
        // The three places sit 0.6 apart: ones on the right at x 0.6, tens at 0 and hundreds on
        // the left at -0.6.
        kills.Ones = Digits("Ones", counter, 0.6f);
        kills.Tens = Digits("Tens", counter, 0);
        kills.Hundreds = Digits("Hundreds", counter, -0.6f);
        kills.TotalUSGs = 6;
        GameObject screen = Overlay(camera);
        EndMenu("GameOverMenu", "", camera, 100, "GameOverMenu", screen);
        kills.Victory = EndMenu("Victory", "Victory", camera, -100, null, screen);

        GameObject song = Make("BackgroundSong", null, 0, 0, 0, "BackgroundSong");
        var music = song.AddComponent<AudioSource>();
        // The background song is a 120-second clip set to loop.
        music.clip = Clip("BackgroundSong", 120);
        music.loop = true;
        music.Play();
        Add<AudioSourceTimeScaled>(song);

        GameObject energy = Shape(Prefab("Energy", "Energy"), 0.5f);
        Add<EnergyBall>(energy);
        Add<Rotate>(energy);
        Add<GlowEffect>(energy);
        GameObject playerBullet = Shape(Prefab("PlayerBullet", "PlayerBullet"), 0.3f);
        Add<PlayerBullet>(playerBullet).Speed = 40;
        GameObject enemyBullet = Shape(Prefab("EnemyBullet", "EnemyBullet"), 0.4f);
        Add<Bullet>(enemyBullet).Speed = 12;
        GameObject reflected = Shape(Prefab("ReflectedBullet", "ReflectedBullet"), 0.4f);
        Add<ReflectedBullet>(reflected);
        var reflectedFlight = Add<DirectionalMovement>(reflected);
        reflectedFlight.Speed = 40;
        reflectedFlight.Duration = 10;
        GameObject blur = Part(Prefab("PlayerBlur"));
        Add<DestroyAfterSeconds>(blur).Seconds = 0.05f;
        GameObject explosion = Prefab("Explosion");
        Add<OnPlayerDeath>(explosion);
        Add<DestroyAfterSeconds>(explosion).Seconds = 5;
        // The missile shares the EnemyBullet tag with the ordinary enemy bullet.
        GameObject missile = Shape(Prefab("HomingMissile", "EnemyBullet"), 0.4f);
        var homing = Add<HomingMissile>(missile);
        homing.Speed = 10;
        homing.TurningSpeed = 2;
        homing.Duration = 2;

        // The player sits at z -30, near the bottom of the view, on layer 9. The ability buttons
        // use layer 8.
        GameObject player = Shape(Make("Player", null, 0, 0, -30, "Player", 9), 1);
        var ship = Add<Player>(player);
        ship.MovementSpeed = 10;
        ship.ShotRate = 0.2f;
        ship.Bullet = playerBullet;
        ship.PlayerBlur = blur;
        ship.EnergyBar = bar;
        ship.Muzzles = Make("Muzzles", player, 0, 0, 1);
        ship.LeftMuzzle = Make("LeftMuzzle", ship.Muzzles, -0.6f, 0, 0);
        ship.RightMuzzle = Make("RightMuzzle", ship.Muzzles, 0.6f, 0, 0);
        ship.WingTrail = Make("WingTrail", player, 0, 0, -1);
        ship.Flame = Make("Flame", player, 0, 0, 1.5f);
        ship.Flame.SetActive(false);
        var health = Add<PlayerHealth>(player);
        health.Health = 3;
        health.Explosion = explosion;
        GameObject sphere = Make("BarrelRollSphere", player, 0, 0, 0);
        // Two collider-only spheres centred on the ship, of radius 2.5 and 8. They have no
        // renderer and take part only in overlap checks.
        sphere.AddComponent<SphereCollider>().radius = 2.5f;
        Add<BarrelRollSphere>(sphere).ReflectedBullet = reflected;
        GameObject attractor = Make("EnergyAttractor", player, 0, 0, 0);
        attractor.AddComponent<SphereCollider>().radius = 8;
        Add<EnergyAttractor>(attractor);
        ship.Abilities = Make("Abilities", player, 0, 0, 0);
        // The ability buttons are children of Abilities around the ship: time slow to the right,
        // fire ball 2 units ahead and barrel roll to the left.
        ship.TimeSlowButton = Button("TimeSlowButton", ship.Abilities, 1.5f, 0.7f);
        ship.FireBallButton = Button("FireBallButton", ship.Abilities, 0, 2);
        ship.BarrelRollButton = Button("BarrelRollButton", ship.Abilities, -1.5f, 0.7f);

        // Centred on the origin, the box spans x -23 to 23 and z -38 to 38. The spawners at z 30
        // and the player at z -30 are therefore inside it.
        Add<BoundingBox>(Box(Make("BoundingBox", null, 0, 0, 0), 46, 10, 76));

        GameObject drone = Enemy("Drone", energy, enemyBullet);
        var down = Add<DirectionalMovement>(drone);
        down.Speed = 5;
        down.Duration = 60;
        GameObject weaver = Enemy("Weaver", energy, enemyBullet);
        var path = Add<DirectionalMovementList>(weaver);
        // The lists are read index by index as legs. Leg 0 goes Up for 2 seconds at speed 5 with
        // IsGlobal false. Legs 1 and 2 go Left and Right for a second each, the last after a
        // 1-second delay.
        path.Movements = List(Move.Up, Move.Left, Move.Right);
        path.Delays = List(0f, 0f, 1f);
        path.Durations = List(2f, 1f, 1f);
        path.Speeds = List(5f, 5f, 5f);
        path.IsGlobals = List(false, true, true);
        path.IsRepeating = true;
        var spin = Add<RotationalMovement>(Part(Make("Fin", weaver, 0, 0.5f, 0)));
        spin.Axis = RotationalMovement.RotationAxis.Y;
        spin.Speed = 180;
        spin.Duration = 60;

        GameObject mini = Prefab("MiniSpawner", "MiniSpawner");
        var release = Add<Spawner>(mini);
        release.Enemies = List(drone, drone);
        release.SpawnTimes = List(0.5f, 1.5f);
        release.DestroyAfterSpawns = false;
        Add<EnemyRespawn>(mini);

        GameObject observer = Enemy("Observer", energy, null);
        var eye = Add<Observer>(observer);
        eye.GlobalDelay = 1;
        eye.TurningSpeed = 1.5f;
        eye.Speed = 4;
        eye.Duration = 3;
        GameObject tail = Part(Make("Tail", observer, 0, 0, -1.5f));
        Add<ObserverTail>(tail);
        // The tail's swing is also handed to the Observer as TailRotation.
        eye.TailRotation = Swing(tail, Axis.Y, 60);

        GameObject raven = Enemy("Raven", energy, null);
        var dash = Add<Raven>(raven);
        dash.GlobalDelay = 3;
        dash.Speed = 20;
        foreach (int side in new[] { -1, 1 })
        {
            // Side -1 makes the left wing at x -1.5 with swing speed -40, and side 1 makes the
            // right wing at 1.5 with 40, so the wings mirror each other.
            GameObject wing = Part(Make(side < 0 ? "LeftWing" : "RightWing", raven, side * 1.5f, 0, 0));
            var flap = Add<DirectionalMovementList>(wing);
            flap.Movements = List(Move.Left, Move.Right);
            flap.Delays = List(0f, 0.5f);
            flap.Durations = List(0.5f, 0.5f);
            flap.Speeds = List(1f, 1f);
            flap.IsRepeating = true;
            Swing(wing, Axis.Z, 40 * side);
        }

        GameObject turret = Enemy("Turret", energy, null);
        // This replaces the health of 2 that Enemy gives, so the turret starts at 12.
        turret.GetComponent<EnemyHealth>().Health = 12;
        Add<TargetPlayer>(turret).Speed = 1;
        var enter = Add<DirectionalMovement>(turret);
        enter.Movement = DirectionalMovement.Direction.Down;
        enter.isGlobal = true;
        enter.Speed = 4;
        enter.Duration = 2;
        var joint = Add<ArmJoint>(Part(Make("Arm", turret, 0, 0, 1)));
        joint.Speed = 1;
        joint.AngleLimit = 45;
        Add<Shield>(Shape(Make("Shield", turret, 2.5f, 0, 1.5f), 1));
        Add<Rotate>(Part(Make("Spinner", turret, 0, 0.5f, 0)));
        var shots = Add<TriggeredShots>(turret);
        shots.NumberOfHits = 3;
        foreach (int side in new[] { -1, 1 })
        {
            // The guns sit at x -1 and 1, and both fire the homing missile template. Each gun is
            // also listed in the turret's TriggeredShots.Muzzles.
            GameObject gun = Make(side < 0 ? "LeftGun" : "RightGun", turret, side, 0, 1.5f);
            var shot = Add<TriggeredShot>(gun);
            shot.Bullet = missile;
            shot.Speed = 10;
            Add<Muzzle>(gun);
            shots.Muzzles.Add(gun);
        }

        GameObject boss;
        // In level 1 the MotherBrain root gets no collider. Its Body child, tagged Boss, and its
        // Eyeball child, tagged BossHealth with health 10, carry the spheres.
        if (level == 1)
        {
            boss = Prefab("MotherBrain");
            var brain = Add<MotherBrain>(boss);
            brain.MovementSpeed = 2;
            brain.RotationSpeed = 1;
            GameObject body = Shape(Make("Body", boss, 0, 0, 0, "Boss"), 3);
            GameObject eyeball = Shape(Make("Eyeball", boss, 0, 0, 3, "BossHealth"), 1.5f);
            Add<EnemyHealth>(eyeball).Health = 10;
            var recoil = Add<MotherBrainRecoil>(body);
            recoil.MotherBrain = boss;
            recoil.Eyeball = eyeball;
        }
        else
        {
            // In level 2 the ProtoBoss root is itself the collider tagged Boss, and its Core child
            // is tagged BossHealth.
            boss = Shape(Prefab("ProtoBoss", "Boss"), 3);
            var proto = Add<ProtoBoss>(boss);
            proto.MovementSpeed = 2;
            proto.RotationSpeed = 1;
            Add<EnemyHealth>(Shape(Make("Core", boss, 0, 0, 3, "BossHealth"), 1.5f)).Health = 10;
        }

        GameObject waves = Make("ParentSpawner", null, 0, 0, 0, "ParentSpawner");
        Add<ParentSpawner>(waves);
        // The spawn times set the order of the waves: drones at 1 and 2.5 seconds and a weaver at
        // 4, then the mini spawner at 6, the observer at 8, the raven at 10, the turret at 12 and
        // the boss at 20. YRotation gives one angle per drone-spawner entry.
        Spawner("DroneSpawner", waves, 0, List(drone, drone, weaver), List(1f, 2.5f, 4f), false).YRotation = List(180f, 165f, 195f);
        Spawner("MiniSpawnerSpawner", waves, -8, List(mini), List(6f), false);
        Spawner("ObserverSpawner", waves, 8, List(observer), List(8f), false);
        Spawner("RavenSpawner", waves, -5, List(raven), List(10f), false);
        Spawner("TurretSpawner", waves, 5, List(turret), List(12f), false);
        // Only the boss spawner has destroyAfterSpawns set.
        Spawner("BossSpawner", waves, 0, List(boss), List(20f), true);
    }

    static GameObject Button(string name, GameObject abilities, float x, float z)
    {
        // Each button gets a renderer, a box collider, a tag equal to its name and layer 8.
        return Box(Part(Make(name, abilities, x, 0, z, name, 8)), 1.2f, 0.5f, 1.2f);
    }

    // An enemy prefab; with a bullet, it fires volleys of it.
    static GameObject Enemy(string name, GameObject energy, GameObject bullet)
    {
        // Every enemy gets a sphere collider of radius 1.2, the Enemy tag, health 2 and two energy
        // balls in its drop list.
        GameObject enemy = Shape(Prefab(name, "Enemy"), 1.2f);
        Add<EnemyHealth>(enemy).Health = 2;
        Add<EnemyRespawn>(enemy);
        Add<ItemDrop>(enemy).Items = List(energy, energy);
        // Only the drone and the weaver are given a bullet here, so only they get BulletHell.
        if (bullet != null)
        {
            var gun = Add<BulletHell>(enemy);
            gun.Bullet = bullet;
            gun.Delays = List(0.2f, 0.5f);
            gun.Speeds = List(12f, 14f);
            gun.IsRepeating = true;
        }
        return enemy;
    }

    static RotationalMovementList Swing(GameObject o, Axis axis, float speed)
    {
        var swing = Add<RotationalMovementList>(o);
        // The swing has two legs of equal duration with opposite speeds, so each cycle turns the
        // object one way and then back.
        swing.Axes = List(axis, axis);
        swing.Delays = List(0f, 0.5f);
        swing.Durations = List(0.5f, 0.5f);
        swing.Speeds = List(speed, -speed);
        swing.IsRepeating = true;
        return swing;
    }

    static Spawner Spawner(string name, GameObject waves, float x, List<GameObject> enemies, List<float> times, bool destroyAfterSpawns)
    {
        // Every spawner sits at z 30, near the top of the view. It is turned 180 degrees about Y
        // so its forward faces -Z, toward the player at z -30.
        GameObject o = Make(name, waves, x, 0, 30);
        o.transform.localRotation = Quaternion.Euler(0, 180, 0);
        var spawner = Add<Spawner>(o);
        spawner.Enemies = enemies;
        spawner.SpawnTimes = times;
        spawner.DestroyAfterSpawns = destroyAfterSpawns;
        return spawner;
    }
}
