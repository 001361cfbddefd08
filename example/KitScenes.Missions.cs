// The kit scenes' missions, AI and player vehicles, respawn points and the tutorial, with blank art.
using UnityEngine;

public static partial class KitScenes
{
    static int missionViews = 800;

    /// <summary>Adds to "Frozen": the mission manager (destroy the enemy tanks); the terrain places the respawn points to claim and
    /// the enemy AI tanks.</summary>
    static void Missions()
    {
        Manager(Objective(ProceduralMission.Type.Destroy, "Enemy Tank", "Destroy the enemy tanks", 2));
    }

    /// <summary>The player's stats, body and gun.</summary>
    static void PlayerGun(GameObject player)
    {
        player.AddComponent<TrackPlayerStats>();
        var body = player.AddComponent<BoxCollider>();
        body.center = Vector3.up;
        body.size = new Vector3(3f, 2f, 5f);
        Gun(player, 2.6f);
    }

    /// <summary>"Tutorial": the player's tank spawned at a respawn point, steps that tell what to do, the keys sign, and an
    /// enemy base with its guard; claim both points and destroy the guard, or destroy the base, to win.</summary>
    public static void Tutorial()
    {
        var ground = Piece(null, "Ground", Vector3.zero);
        ground.layer = 8;
        var floor = ground.AddComponent<BoxCollider>();
        floor.center = new Vector3(0f, -0.5f, 0f);
        floor.size = new Vector3(400f, 1f, 400f);
        var config = Piece(null, "Config", Vector3.zero);
        var game = config.AddComponent<GameConfig>();
        game.nameStyle = new GUIStyle();
        game.factionColors = new[] { new GameConfig.FactionColor { main = Color.red }, new GameConfig.FactionColor { main = Color.blue }, new GameConfig.FactionColor { main = Color.green } };
        config.AddComponent<GUIManager>();
        var rig = Piece(null, "Camera Rig", new Vector3(0f, 40f, -40f));
        rig.transform.rotation = Quaternion.Euler(35f, 0f, 0f);
        rig.AddComponent<MainCamera>();
        rig.AddComponent<InputDirection>();
        var cam = Piece(rig, "Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();

        Manager(Objective(ProceduralMission.Type.Capture, "Respawn Point", "Claim the respawn points", 2),
            Objective(ProceduralMission.Type.Destroy, "Enemy Tank", "Destroy the base's guard", 1));
        var first = Point(Piece(null, "Respawn Point 1", Vector3.zero));
        Point(Piece(null, "Respawn Point 2", new Vector3(0f, 0f, 50f)));
        var respawn = Piece(null, "Player", new Vector3(0f, 0f, -5f)).AddComponent<RespawnUnit>();
        respawn.useTerrain = false;
        respawn.prefab = Engine.Prefab("Tutorial Tank", go =>
        {
            Tank(go, Unit.Faction.Player);
            go.AddComponent<PlayerVehicleController>();
            go.AddComponent<UnrialTankMovement>();
            go.AddComponent<TrackPlayerStats>();
            var profile = go.AddComponent<Profile>();
            profile.playerProfile = true;
            profile.setFaction = false;
        });
        Piece(null, "Keys", new Vector3(0f, 3f, 8f)).AddComponent<TutorialWASD>();
        var field = Piece(null, "Force Field", new Vector3(0f, 2f, 25f));
        field.transform.localScale = new Vector3(40f, 4f, 1f);
        field.AddComponent<MeshRenderer>();
        var goal = Piece(null, "Enemy Base", new Vector3(0f, 3f, 90f));
        goal.AddComponent<PhotonView>().viewID = ++missionViews;
        goal.AddComponent<BoxCollider>().size = new Vector3(10f, 6f, 10f);
        goal.AddComponent<Unit>().baseHealth = 400;
        var walls = Piece(goal, "Walls", Vector3.zero);
        walls.transform.localScale = new Vector3(10f, 6f, 10f);
        walls.AddComponent<MeshRenderer>();
        goal.AddComponent<TutorialEndGame>();
        Tank(Piece(null, "Enemy Tank", new Vector3(15f, 0f, 80f)), 0).AddComponent<AIVehicleController>();

        var step = Step("Step 1", Vector3.zero, first, field, null, new[] { "Welcome, commander.", "Drive with W, A, S and D.", "Stay on the respawn point to claim it." },
            new[] { "The point is yours: you will come back here when destroyed.", "The force field is down. Drive north." });
        Step("Step 2", new Vector3(0f, 0f, 50f), goal, null, step, new[] { "The enemy base lies ahead.", "Your gun fires on enemies in range by itself." },
            new[] { "The base is destroyed. Well done!" });
    }

    static ProceduralMission.Objective Objective(ProceduralMission.Type type, string prefix, string text, int count)
    {
        return new ProceduralMission.Objective { type = type, matchingUnitPrefix = prefix, objectiveText = text, targetCount = count };
    }

    /// <summary>The mission manager: the mission with its final messages, the stats and the procedural mission's objectives.</summary>
    static void Manager(params ProceduralMission.Objective[] objectives)
    {
        var go = Piece(null, "Mission", Vector3.zero);
        var mission = go.AddComponent<Mission>();
        mission.successMessages = new[] { "Mission accomplished!", "Well done, commander!", "The enemy is beaten." };
        mission.failureMessages = new[] { "Mission failed.", "The enemy holds the field." };
        go.AddComponent<Stats>();
        go.AddComponent<ProceduralMission>().objectives = objectives;
    }

    /// <summary>A respawn point: a unit of no faction until a unit stands in its ring for 5 s and claims it; it heals the units
    /// of its side standing in it.</summary>
    static GameObject Point(GameObject go)
    {
        go.AddComponent<PhotonView>().viewID = ++missionViews;
        go.AddComponent<Unit>().faction = -1;
        var ring = go.AddComponent<SphereCollider>();
        ring.isTrigger = true;
        ring.radius = 6f;
        go.AddComponent<Capturable>();
        go.AddComponent<RespawnPoint>().respawnNode = Piece(go, "Node", new Vector3(0f, 0f, 2f)).transform;
        var pad = Piece(go, "Pad", new Vector3(0f, 0.1f, 0f));
        pad.transform.localScale = new Vector3(8f, 0.2f, 8f);
        pad.AddComponent<MeshRenderer>();
        Piece(go, "Light", new Vector3(0f, 3f, 0f)).AddComponent<Light>();
        return go;
    }

    /// <summary>A tank on four wheels with a gun that fires on the closest enemy; its controller is added by the caller.</summary>
    static GameObject Tank(GameObject go, int faction)
    {
        go.AddComponent<PhotonView>().viewID = ++missionViews;
        go.AddComponent<Rigidbody>().mass = 2000f;
        var box = go.AddComponent<BoxCollider>();
        box.center = Vector3.up;
        box.size = new Vector3(3f, 2f, 5f);
        go.AddComponent<Unit>().faction = faction;
        var body = Piece(go, "Body", Vector3.up);
        body.transform.localScale = new Vector3(3f, 2f, 5f);
        body.AddComponent<MeshRenderer>();
        var car = go.AddComponent<Vehicle>();
        car.wheelFR = Piece(go, "Wheel FR", new Vector3(1.5f, 0.4f, 1.8f)).transform;
        car.wheelFL = Piece(go, "Wheel FL", new Vector3(-1.5f, 0.4f, 1.8f)).transform;
        car.wheelBR = Piece(go, "Wheel BR", new Vector3(1.5f, 0.4f, -1.8f)).transform;
        car.wheelBL = Piece(go, "Wheel BL", new Vector3(-1.5f, 0.4f, -1.8f)).transform;
        Gun(go, 2.2f);
        return go;
    }

    /// <summary>A turret that aims at the closest enemy in range and fires piercing shells at it.</summary>
    static void Gun(GameObject unit, float height)
    {
        var turret = Piece(unit, "Gun", new Vector3(0f, height, 0f));
        var gun = turret.AddComponent<TurningTurret>();
        gun.gunBarrel = gun.firingPoint = Piece(turret, "Muzzle", new Vector3(0f, 0f, 3f)).transform;
        gun.laserPrefab = (GameObject)Resources.Load("Laser");
        turret.AddComponent<AimAtEnemy>();
        Piece(turret, "Shells", Vector3.zero).AddComponent<Ammunition>().damageType = Ammunition.DamageType.Piercing;
    }

    /// <summary>A tutorial step: a trigger that, entered by a unit, shows what to do until the watched object is the player's
    /// or gone, then what was done.</summary>
    static GameObject Step(string name, Vector3 at, GameObject watched, GameObject field, GameObject previous, string[] toDo, string[] done)
    {
        var go = Piece(null, name, at);
        var zone = go.AddComponent<SphereCollider>();
        zone.isTrigger = true;
        zone.radius = 12f;
        var t = go.AddComponent<Tutorial>();
        t.watchedGameObject = watched;
        t.forceField = field;
        t.previous = previous;
        t.toDoLines = toDo;
        t.doneLines = done;
        return go;
    }

    static GameObject Piece(GameObject parent, string name, Vector3 at)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = at;
        return go;
    }
}
