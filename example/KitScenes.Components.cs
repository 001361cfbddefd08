// The kit scene's objects for the radar, the profiles and colours and the small components, with blank art.
using UnityEngine;

public static partial class KitScenes
{
    /// <summary>Adds to "Frozen": the faction colours, enemy radar sites on the terrain's structures, the camera, the render
    /// settings and the managers; the player's tank parts, the outpost and the hover tank are built for their prefabs.</summary>
    static void Components()
    {
        GameObject.Find("Config").GetComponent<GameConfig>().factionColors = new[] { Colors(Color.grey), Colors(Color.blue), Colors(Color.red) };
        var render = new GameObject("Render Settings").AddComponent<SceneRenderSettings>();
        render.fogColor = new Color(0.75f, 0.85f, 0.95f);
        render.ambientColor = new Color(0.4f, 0.45f, 0.5f);
        new GameObject("Static Initializer").AddComponent<StaticInitializer>().prefabs = new[] { Engine.Prefab("Detonator Config", go => go.AddComponent<DetonatorConfig>()) };
        new GameObject("Fon") { layer = 5 }.AddComponent<FonInput>();
        new GameObject("Download") { layer = 5 }.AddComponent<RotateDownload>();

        var rig = new GameObject("Camera Rig");
        rig.AddComponent<FollowCamera>();
        rig.AddComponent<GameControl>();
        rig.AddComponent<MainCamera>();
        var cam = Part(rig, "Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();

        // The terrain's radar sites are the enemy's
        var site = (GameObject)Resources.Load("Radar Site");
        site.AddComponent<Unit>().faction = 2;
        site.AddComponent<RadarSite>().range = 60f;
    }

    /// <summary>The player's tank: painted and given its faction by the player's profile, with radar, shield, lights and
    /// mouse-turned turret.</summary>
    static void PlayerTank(GameObject player)
    {
        player.AddComponent<Unit>().baseShields = 100;
        player.AddComponent<Profile>().playerProfile = true;
        player.AddComponent<SetTankProperties>();
        var radar = player.AddComponent<PlayerRadar>();
        radar.background = radar.blip = radar.highlight = radar.backgroundWhite = new Texture2D(16, 16);
        player.AddComponent<FolCamera>();
        Skin(player);
        Part(player, "Antenna", new Vector3(0f, 3f, -1.5f)).AddComponent<RotateOverTime>().rotationsPerSecond = 0.5f;
        var shield = Part(player, "Shield", Vector3.up);
        shield.transform.localScale = new Vector3(4f, 3f, 6f);
        shield.AddComponent<MeshRenderer>();
        shield.AddComponent<Shield>();
        shield.AddComponent<Light>();
        shield.AddComponent<ShieldLight>();
        var turret = Part(player, "Turret", new Vector3(0f, 2.2f, 0f));
        turret.AddComponent<Light>();
        turret.AddComponent<TurretLight>();
        turret.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
    }

    /// <summary>An enemy outpost: one bunker of three, all of faction 2.</summary>
    static void Outpost(GameObject outpost)
    {
        outpost.AddComponent<ActivateRandom>();
        outpost.AddComponent<SetChildrenFaction>().faction = 2;
        for (int i = 0; i < 3; i++)
        {
            var bunker = Part(outpost, "Bunker " + (i + 1), new Vector3(i * 10f - 10f, 1.5f, 0f));
            bunker.transform.localScale = new Vector3(5f, 3f, 5f);
            bunker.AddComponent<MeshRenderer>();
            bunker.AddComponent<Unit>();
        }
    }

    /// <summary>A parked enemy hover tank in faction 2's colours: no shields, dust by its speed.</summary>
    static void Hover(GameObject hover)
    {
        hover.AddComponent<Rigidbody>().isKinematic = true;
        hover.AddComponent<Unit>();
        hover.AddComponent<Profile>().profileNumber = 2;
        hover.AddComponent<Vehicle>();
        Skin(hover);
        var bare = Part(hover, "Shield", Vector3.up);
        bare.AddComponent<MeshRenderer>();
        bare.AddComponent<Shield>();
        var dust = Part(hover, "Dust", Vector3.zero);
        dust.AddComponent<ParticleEmitter>().minEnergy = 1f;
        dust.AddComponent<UnitDustTrail>();
    }

    static GameConfig.FactionColor Colors(Color main) { return new GameConfig.FactionColor { main = main, secondary = Color.white, minor = Color.black }; }

    static GameObject Part(GameObject parent, string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>The body: a renderer with the "Tank Skin" material in the prefab's own three colours.</summary>
    static void Skin(GameObject tank)
    {
        var body = Part(tank, "Body", Vector3.up);
        body.transform.localScale = new Vector3(3f, 2f, 5f);
        Material skin = body.AddComponent<MeshRenderer>().material;
        skin.name = "Tank Skin";
        skin.SetColor("_Color0", new Color(0.4f, 0.45f, 0.3f));
        skin.SetColor("_Color1", new Color(0.2f, 0.2f, 0.2f));
        skin.SetColor("_Color2", Color.black);
    }
}
