// The start: does the engine's part (the engine would load these scenes and prefabs from their files) and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EZData;
using UnityEngine;

/// <summary>
/// Builds the game's scenes and prefabs in code. Start needs the dictionary from ReadSettings,
/// keeps it in settings and registers every scene builder and prefab before it loads scene 0.
/// </summary>
public static class Game
{
    /// <summary>
    /// Holds the dictionary passed to Start; it stays null until Start has run.
    /// </summary>
    public static Dictionary<string, string> settings;

    /// <summary>key=value lines of settings.txt beside the program; a uid on the command line replaces the player's.</summary>
    public static Dictionary<string, string> ReadSettings(string[] args)
    {
        // Splits each line at its first '=' and trims both sides, so "a = b=c" gives key "a" and
        // value "b=c". If a key appears twice, the later line wins.
        var result = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt")))
        {
            int eq = line.IndexOf('=');
            // A line with no '=' (eq is -1) or one that starts with '=' (eq is 0) is skipped.
            if (eq > 0) result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
        // The first argument overrides the uid, the prefs file and the names from the file. For
        // example, "7" gives prefs "prefs-7.txt" and last_name "7", so each uid reads and writes
        // its own prefs file.
        if (args.Length > 0)
        {
            result["uid"] = args[0];
            result["prefs"] = "prefs-" + args[0] + ".txt";
            result["first_name"] = "Игрок";
            result["last_name"] = args[0];
        }
        return result;
    }

    /// <summary>Starts the engine with these settings and loads scene 0, as the player does when the page opens.</summary>
    public static void Start(Dictionary<string, string> values)
    {
        // The settings are stored first. The indexers below throw KeyNotFoundException if neither
        // settings.txt nor the arguments supply "prefs" or "photon".
        settings = values;
        Engine.Reset();
        PlayerPrefs.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, values["prefs"]));
        Engine.Page = new Page(values).Call;
        PhotonNetwork.serverAddress = values["photon"];
        // Scenes are registered by both index and name, and Program's load command accepts either
        // one. Only scenes 1 and 2 share a builder, told apart by the map number.
        Engine.RegisterScene(0, "Garage", Garage);
        Engine.RegisterScene(1, "Map1", () => Map(1));
        Engine.RegisterScene(2, "Map2", () => Map(2));
        Engine.RegisterScene(3, "Frozen", KitScenes.Frozen);
        Engine.RegisterScene(4, "Tutorial", KitScenes.Tutorial);
        Prefabs();
        // Loads scene 0 (Garage) and runs one frame.
        Application.LoadLevel(0);
        Engine.Frame();
    }

    /// <summary>
    /// Creates an empty object under parent at the given local position, with no components.
    /// </summary>
    static GameObject Child(Transform parent, string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Prefabs and Garage both iterate this array, so Garage's tank entry i loads the prefab
    /// registered from entry i here.
    /// </summary>
    static readonly string[] tankNames = { "Tank1", "Tank2", "Tank3", "Tank4" };
    /// <summary>
    /// This list of 19 rank titles is handed to the ngui component in Garage.
    /// </summary>
    static readonly string[] ranks = { "Рядовой", "Ефрейтор", "Младший сержант", "Сержант", "Старший сержант", "Старшина",
        "Прапорщик", "Младший лейтенант", "Лейтенант", "Старший лейтенант", "Капитан", "Майор", "Подполковник", "Полковник",
        "Генерал-майор", "Генерал-лейтенант", "Генерал-полковник", "Генерал армии", "Маршал" };

    /// <summary>
    /// Registers every prefab that Start needs. TankPrefab is used for all four tank names, and
    /// each pick-up builder gets its own type.
    /// </summary>
    static void Prefabs()
    {
        Engine.Prefab("Sound", go => go.AddComponent<AudioSource>().playOnAwake = false);
        Engine.Prefab("Laser", go => go.AddComponent<MeshRenderer>());
        Engine.Prefab("PlayerName", go => go.AddComponent<UILabel>());
        Engine.Prefab("Explosion", go =>
        {
            go.AddComponent<Detonator>();
            // The vehicle explosion has radius 8; the shell explosion below has radius 4 and
            // damage 30.
            go.AddComponent<DetonatorForcewave>().explosionRadius = 8f;
        });
        Engine.Prefab("Shell Explosion", go =>
        {
            go.AddComponent<Detonator>();
            var wave = go.AddComponent<DetonatorForcewave>();
            wave.explosionRadius = 4f;
            wave.explosionDamage = 30f;
        });
        for (int i = 0; i < tankNames.Length; i++) Engine.Prefab(tankNames[i], TankPrefab);
        // The order matters: index i is cast to typeRasxod, and Garage loads these same names in
        // the same order into photon.rasxod.
        string[] pickups = { "RasxodHp", "RasxodGuard", "RasxodExpl", "RasxodSpeed" };
        for (int i = 0; i < pickups.Length; i++)
        {
            // Declared inside the loop, so each lambda captures its own value rather than the
            // final one.
            var type = (RasxodComponent.typeRasxod)i;
            Engine.Prefab(pickups[i], go =>
            {
                go.tag = "RasxodGO";
                go.AddComponent<PhotonView>();
                var trigger = go.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                // The trigger radius 1.5 is the reach within which the RasxodComponent can detect
                // a tank.
                trigger.radius = 1.5f;
                go.AddComponent<RasxodComponent>().currnetEnum = type;
            });
        }
    }

    /// <summary>A player's tank: the body that drives, the turret with its gun and ammunition.</summary>
    static void TankPrefab(GameObject go)
    {
        go.tag = "Player";
        go.layer = 9;
        var view = go.AddComponent<PhotonView>();
        // The PhotonView sends the tank's transform unreliably.
        view.synchronization = ViewSynchronization.Unreliable;
        view.observed = go.transform;
        go.AddComponent<Rigidbody>().mass = 2000f;
        // The collider's centre (0,1,0) and size 3×2×5 match the Body child's local position and
        // scale below, so the box covers the visible body.
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        body.size = new Vector3(3f, 2f, 5f);
        go.AddComponent<Unit>().explosionPrefab = (GameObject)Resources.Load("Explosion");
        go.AddComponent<UnitHUD>();
        go.AddComponent<UnrialTankMovement>();
        go.AddComponent<FollowCameraTarget>();
        go.AddComponent<GalderoStyleAntiSpeedHack>();
        var model = Child(go.transform, "Body", new Vector3(0f, 1f, 0f));
        model.AddComponent<MeshRenderer>();
        model.transform.localScale = new Vector3(3f, 2f, 5f);
        // The chain runs turret, then barrel, then firing point. Ignoring rotation, the firing
        // point sits at (0, 2.2+0.3, 0.5+3) = (0, 2.5, 3.5) from the tank's origin.
        var turret = Child(go.transform, "Turret", new Vector3(0f, 2.2f, 0f));
        var barrel = Child(turret.transform, "Barrel", new Vector3(0f, 0.3f, 0.5f));
        var gun = turret.AddComponent<TurningTurret>();
        gun.gunBarrel = barrel.transform;
        gun.firingPoint = Child(barrel.transform, "Firing Point", new Vector3(0f, 0f, 3f)).transform;
        gun.laserPrefab = (GameObject)Resources.Load("Laser");
        turret.AddComponent<AimAtEnemy>();
        // Ammo is a child of the turret, so it moves with it.
        var ammo = Child(turret.transform, "Ammo", Vector3.zero).AddComponent<Ammunition>();
        ammo.damageType = Ammunition.DamageType.Piercing;
        ammo.explosionPrefab = (GameObject)Resources.Load("Shell Explosion");
    }

    /// <summary>Scenes 1 and 2, the battle maps: ground, spawn points for tanks and pick-ups, the follow camera.</summary>
    static void Map(int number)
    {
        var ground = new GameObject("Ground");
        // The ground's box has its centre at y=-0.5 and height 1, so its top face is at y=0 and it
        // covers x and z from -150 to 150.
        ground.layer = 8;
        var box = ground.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, -0.5f, 0f);
        box.size = new Vector3(300f, 1f, 300f);
        // Map 1 puts its spawns 60 from the centre; any other number uses 90.
        float size = number == 1 ? 60f : 90f;
        for (int i = 0; i < 4; i++)
        {
            // i=0..3 gives the corners (-s,-s), (s,-s), (-s,s), (s,s). On map 1, spawn 1 is at
            // (-60,0,-60) and its pick-up spawn is at half that, (-30,0,-30).
            var corner = new Vector3(i % 2 == 0 ? -size : size, 0f, i < 2 ? -size : size);
            new GameObject("Spawn " + (i + 1)) { tag = "Spawn" }.transform.position = corner;
            new GameObject("Rasxod Spawn " + (i + 1)) { tag = "RasxodSpawn" }.transform.position = corner * 0.5f;
        }
        var rig = new GameObject("Camera Rig");
        // The rig starts 30 up, on the near edge of the spawn square.
        rig.transform.position = new Vector3(0f, 30f, -size);
        rig.AddComponent<FollowCamera>();
        rig.AddComponent<GameControl>();
        rig.AddComponent<MainCamera>();
        var cam = Child(rig.transform, "Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        // ~(1<<5) removes layer 5 (bit value 32) from the main camera. The UI camera below renders
        // only that layer, so the UI objects on layer 5 are drawn by it alone.
        cam.AddComponent<Camera>().cullingMask = ~(1 << 5);
        cam.AddComponent<AudioListener>();

        new GameObject("Stats").AddComponent<Stats>();
        var config = new GameObject("Game Config").AddComponent<GameConfig>();
        config.aimBoxTexture = new Texture2D(32, 32);
        config.aimCrossTexture = new Texture2D(16, 16);
        // One 20×20 texture is shared by all four pick-up icons.
        config.hp = config.guard = config.expl = config.speed = new Texture2D(20, 20);
        config.nameStyle = new GUIStyle();
        config.nameStyleRed = new GUIStyle();
        config.actionStyle = new GUIStyle();
        new GameObject("SCT Config").AddComponent<SCTConfig>().style = new GUIStyle { fontSize = 14 };
        var ui = new GameObject("UI Root") { layer = 5 };
        var uiCamera = Child(ui.transform, "UI Camera", Vector3.zero);
        uiCamera.layer = 5;
        var pixels = uiCamera.AddComponent<Camera>();
        pixels.cullingMask = 1 << 5;
        pixels.orthographic = true;
        // An orthographic size of half the screen height makes one world unit equal one pixel
        // vertically.
        pixels.orthographicSize = Screen.height * 0.5f;
        var buttons = ui.AddComponent<MyBut>();
        buttons._parent = ui.transform;
        buttons._font = ui.AddComponent<UIFont>();
        Child(ui.transform, "Fon", Vector3.zero).AddComponent<FonInput>().gameObject.layer = 5;
        // The two player lists are placed at x -400 and 400, both at y 300, and each knows its
        // group number.
        for (int group = 1; group <= 2; group++)
        {
            var list = Child(ui.transform, "Player List " + group, new Vector3(group == 1 ? -400f : 400f, 300f, 0f));
            list.layer = 5;
            var names = list.AddComponent<PlayerListName>();
            names.playerNamePref = (GameObject)Resources.Load("PlayerName");
            names.grid = list.AddComponent<UIGrid>();
            names.gr = group;
        }
    }
    /// <summary>Scene 0: the Core object, the main camera and the garage with its tanks.</summary>
    static void Garage()
    {
        // Core carries the components that scene 0 sets up before any map.
        var coreGO = new GameObject("Core");
        coreGO.AddComponent<persistent>();
        coreGO.AddComponent<core>();
        coreGO.AddComponent<network>();
        // The Core view takes the fixed id 1.
        coreGO.AddComponent<PhotonView>().viewID = 1;
        var p = coreGO.AddComponent<photon>();
        // Same names and order as the pick-ups in Prefabs, so index i matches typeRasxod i.
        p.rasxod = new[] { "RasxodHp", "RasxodGuard", "RasxodExpl", "RasxodSpeed" }.Select(n => (GameObject)Resources.Load(n)).ToArray();
        coreGO.AddComponent<options>();
        coreGO.AddComponent<AudioSource>().clip = AudioClip.Create("Music", 120f);
        var s = coreGO.AddComponent<sounds>();
        // Six kill sounds, named Kill2 to Kill7.
        s.killSound = new AudioClip[6];
        for (int i = 0; i < 6; i++) s.killSound[i] = AudioClip.Create("Kill" + (i + 2), 1f);
        s.soundPrefab = (GameObject)Resources.Load("Sound");
        var view = coreGO.AddComponent<ngui>();
        view.View = coreGO.AddComponent<NguiRootContext>();
        view.leavelString = ranks;
        coreGO.AddComponent<excel>();
        coreGO.AddComponent<network_stats>();
        coreGO.AddComponent<parameters>();

        var rig = new GameObject("Camera Rig");
        rig.AddComponent<MainCamera>();
        var cam = Child(rig.transform, "Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The sounds component keeps the main camera's listener.
        s.listener = cam.AddComponent<AudioListener>();

        var profile = new GameObject("Profile UI");
        profile.tag = "Profille";
        var select = profile.AddComponent<SelectTank>();
        for (int i = 0; i < tankNames.Length; i++)
        {
            // The camera nodes sit 10 apart along x (0, 10, 20, 30), each at height 3 and z -8,
            // one per entry in tankNames.
            var node = Child(profile.transform, "Camera Node " + (i + 1), new Vector3(i * 10f, 3f, -8f));
            select.tanks.Add(new Tank { tank = (GameObject)Resources.Load(tankNames[i]), cameraNode = node });
        }
    }
}
