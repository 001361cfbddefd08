// The start's kit scenes (the single-player kit's components), built in code with blank art as the engine would load them.
using UnityEngine;

public static partial class KitScenes
{
    /// <summary>"Frozen": terrain tiles made around the player, with their config, worker thread and proximity manager.</summary>
    public static void Frozen()
    {
        var config = new GameObject("Config");
        var terrain = config.AddComponent<TerrainConfig>();
        terrain.textures = new[] { Set("Ice", 0f, 0f, 0f, 0f), Set("Snow", 0.6f, 0.8f, 0f, 0f), Set("Rock", 0f, 0f, 3f, 8f) };
        terrain.placeables = new[] { Placeable("Radar Site", 8f, 6f, 3), Placeable("Depot", 4f, 4f, 2), Placeable("Respawn Point", 6f, 4f, 1, go => Point(go)),
            Placeable("Enemy Tank", 0f, 0f, 1, go => Tank(go, 2).AddComponent<AIVehicleController>()), Placeable("Outpost", 16f, 4f, 1, Outpost), Placeable("Hover Tank", 3f, 2f, 1, Hover) };
        config.AddComponent<GameConfig>();
        config.AddComponent<WorkerThread>();
        config.AddComponent<PlayerProximityManager>();
        new GameObject("Procedural Terrain") { layer = 8 }.AddComponent<ProceduralTerrain>();
        new GameObject("Player").AddComponent<RespawnUnit>().prefab = Engine.Prefab("Frozen Tank", delegate(GameObject player)
        {
            player.AddComponent<Rigidbody>().mass = 2000f;
            player.AddComponent<PhotonView>().viewID = ++missionViews;
            player.AddComponent<UnrialTankMovement>().maxSpeed = 50f;
            PlayerTank(player);
            PlayerGun(player);
        });
        Components();
        Missions();
    }

    /// <summary>A texture set laid where the height (0..1) and the slope (degrees) are in range.</summary>
    static TerrainConfig.TextureSet Set(string name, float low, float high, float flat, float steep)
    {
        return new TerrainConfig.TextureSet { diffuseMap = new Texture2D(1, 1) { name = name }, normalMap = new Texture2D(1, 1) { name = name + "N" },
            tiling = 8f, heightRange = new Vector2(low, high), slopeRange = new Vector2(flat, steep) };
    }

    /// <summary>A structure set down on flattened ground on each tile, shown while the player is near; or what build makes.</summary>
    static TerrainConfig.Placeable Placeable(string name, float flat, float ramp, int count, System.Action<GameObject> build = null)
    {
        var p = new TerrainConfig.Placeable { flattenRadius = flat, rampRadius = ramp, maxCount = count };
        p.prefab = Engine.Prefab(name, build ?? (go =>
        {
            go.AddComponent<ActivateOnPlayerProximity>().distance = 150f;
            var mesh = new GameObject("Mesh");
            mesh.transform.parent = go.transform;
            mesh.transform.localScale = new Vector3(flat * 1.5f, 4f, flat * 1.5f);
            mesh.AddComponent<MeshRenderer>();
        }));
        return p;
    }
}
