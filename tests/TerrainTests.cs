/*
 * Checks the procedural terrain in the kit scene Frozen and its helpers: the ring of tiles around
 * the player, heights and splat weights computed from the configured noise, structure placement
 * and flattening, visibility over ridges, and activating and recycling objects by distance. Frozen
 * resets the engine, loads the scene and waits for five tiles. Made, Structures and Reach inspect
 * the result. Because the placeables list is static, tests that empty the config reset it through
 * reflection so the next scene builds it again. Two further tests use the noise module and
 * PlacementTree directly, each with fixed seeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibNoise;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	/// <summary>Loads the kit scene "Frozen" and runs until the tiles around the player are made; the terrain alone: no tank
	/// spawns, so the respawner at the origin is the player.</summary>
	static Transform Frozen(bool bare = false)
	{
		Engine.Reset();
		Engine.Loading(KitScenes.Frozen);
		GameObject.Find("Player").GetComponent<RespawnUnit>().prefab = null;
		// bare: a config with no placeables, whose list is made anew
		if (bare)
		{
			TerrainConfig.Instance.placeables = new TerrainConfig.Placeable[0];
			// Clearing the private static list through reflection makes the terrain build it again
			// from the emptied config.
			Placeables.SetValue(null, null);
		}
		// Five tiles: the player's tile and its four neighbours.
		Assert.True(Engine.RunUntil(() => ProceduralTerrain.finishedInitializing && Made().Length == 5, 10f));
		Engine.Run(0.5f);
		return GameObject.Find("Player").transform;
	}

	/// <summary>
	/// The private static list of placeables, reached through reflection.
	/// </summary>
	static readonly System.Reflection.FieldInfo Placeables = typeof(ProceduralTerrain).GetField("mPlaceables", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
	/// <summary>
	/// Recycled tiles keep their component but lose the terrain, so only tiles that currently have
	/// one count.
	/// </summary>
	static ProceduralTerrain[] Made() { return ProceduralTerrain.list.Where(t => t.terrain != null).ToArray(); }
	static ProceduralTerrain First { get { return GameObject.Find("Procedural Terrain").GetComponent<ProceduralTerrain>(); } }
	/// <summary>
	/// The structures on a tile are the terrain's children other than enemy tanks.
	/// </summary>
	static Transform[] Structures(ProceduralTerrain t) { return t.terrain.transform.Cast<Transform>().Where(s => s.name != "Enemy Tank").ToArray(); }
	/// <summary>
	/// Clearance radius by structure name, 14 for any other name; two structures must stand at
	/// least the sum of their radii apart, and noise heights are checked only outside these radii.
	/// </summary>
	static float Reach(Transform s) { return s.name == "Depot" ? 8f : s.name == "Outpost" ? 20f : s.name == "Respawn Point" ? 10f : s.name == "Hover Tank" ? 5f : 14f; }

	[Fact]
	public void TilesAppearAroundThePlayerWithNoiseHeightsSplatsAndStructuresThenGoAway()
	{
		Transform player = Frozen();
		// The tiles are 256 apart and form a cross around the origin.
		Assert.Equal(new[] { new Vector2(-256f, 0f), new Vector2(0f, -256f), Vector2.zero, new Vector2(0f, 256f), new Vector2(256f, 0f) },
			Made().Select(t => t.pos).OrderBy(v => v.x).ThenBy(v => v.y));
		TerrainConfig config = TerrainConfig.Instance;
		foreach (ProceduralTerrain t in Made())
		{
			Transform[] s = Structures(t);
			Assert.Equal(5, s.Count(a => a.name == "Radar Site" || a.name == "Depot"));
			// Every 8th sample of the 257 by 257 grid; samples inside a structure's reach are
			// skipped, since the ground there is flattened.
			for (int z = 0; z < 257; z += 8)
				for (int x = 0; x < 257; x += 8)
					if (s.All(e => Vector2.Distance(new Vector2(e.position.x, e.position.z), new Vector2(t.min.x + x, t.min.z + z)) > Reach(e)))
						Assert.Equal(config.GenerateHeight(t.min.x + x, t.min.z + z), t.heightmapData[z, x], 1e-5);
			foreach (Transform a in s)
			{
				Assert.Equal(t.SampleHeight(a.position.x, a.position.z), a.position.y, 1e-4);
				// A point offset by (2, -2) and raised 50 still samples the structure's height, so
				// the ground around it is flat.
				Assert.Equal(a.position.y, TerrainTools.SampleHeight(a.position + new Vector3(2f, 50f, -2f)), 1e-4);
				foreach (Transform b in s) if (a != b) Assert.True(Vector3.Distance(a.position, b.position) >= Reach(a) + Reach(b));
			}
		}

		// Splat maps: rock by slope (3..8 degrees), snow by height (0.6..0.8) where there is no rock
		ProceduralTerrain first = First;
		float[,,] splat = first.terrain.terrainData.GetAlphamaps(0, 0, 64, 64);
		// Maps alphamap cell (c, r) to world coordinates: 64 cells span 256, so one cell step is
		// 256/63.
		Func<int, int, float> h = (c, r) => config.GenerateHeight(first.min.x + c * (1f / 63) * 256, first.min.z + r * (1f / 63) * 256);
		for (int r = 0; r < 64; ++r)
			for (int c = 0; c < 64; ++c)
			{
				// The slope comes from central differences across two cells; for example, a 5.5
				// degree angle gives (5.5 - 3) / 5 = 0.5 rock.
				float rock = Mathf.Clamp01((Vector3.Angle(Vector3.up, new Vector3(h(c - 1, r) - h(c + 1, r), 2f, h(c, r - 1) - h(c, r + 1))) - 3f) / 5f);
				Assert.Equal(rock, splat[r, c, 2], 1e-3);
				// Snow at height 0.7 weighs 0.5 before it is scaled down by the rock share.
				Assert.Equal((1f - rock) * Mathf.Clamp01((h(c, r) - 0.6f) / 0.2f), splat[r, c, 1], 1e-3);
			}

		// The ground under a point, as a ray down finds it; no tile there: the point's own height
		RaycastHit hit;
		Vector3 p = new Vector3(37.3f, 100f, -52.1f);
		Assert.True(Physics.Raycast(p, Vector3.down, out hit, 200f));
		Assert.Equal(hit.point.y, TerrainTools.SampleHeight(p), 0.01);
		// At (5000, 7, 5000) there is no tile, so the point's own y of 7 is returned.
		Assert.Equal(7f, TerrainTools.SampleHeight(new Vector3(5000f, 7f, 5000f)));

		// Past 320 the first tile is switched off, past 430 recycled
		GameObject ground = first.terrain.gameObject;
		player.position = new Vector3(300f, 0f, 0f);
		Engine.Run(0.7f);
		Assert.True(ground.activeSelf);
		player.position = new Vector3(340f, 0f, 0f);
		Assert.True(Engine.RunUntil(() => !ground.activeSelf, 2f));
		Assert.NotNull(first.terrain);
		player.position = new Vector3(460f, 0f, 0f);
		Assert.True(Engine.RunUntil(() => first.terrain == null && ProceduralTerrain.finishedInitializing, 5f));
		// The recycled terrain object is moved off the first tile and reused, and a new tile
		// appears at 512.
		Assert.True(ground != null && ground.transform.parent != first.transform);
		Assert.Contains(Made(), t => t.pos == new Vector2(512f, 0f));
	}

	[Fact]
	public void TheTerrainHidesAnEnemyBehindARidgeFromTheVisibilityCheckButNotOneInClearSight()
	{
		Frozen();
		// Every terrain sits on layer 8.
		Assert.All(Made(), t => Assert.Equal(8, t.terrain.gameObject.layer));
		Unit enemy = Unit.list.First(u => u.name == "Enemy Tank");
		Vector3 top = enemy.top;
		ProceduralTerrain tile = TerrainTools.GetTerrainUnder(top);
		// the tank is the eyes' only enemy
		foreach (Unit u in Unit.list) if (u != enemy) u.faction = Unit.Faction.Player;

		// Eyes 1.5 m over the tank's tile around it; rise: how far the ground stands above an eye's line to it
		Func<Vector3, float> rise = e => Enumerable.Range(1, 49).Max(i =>
		{
			Vector3 p = Vector3.Lerp(e, top, i / 50f);
			return tile.SampleHeight(p.x, p.z) - p.y;
		});
		// 72 directions 5 degrees apart at four distances, kept only where they fall on the tank's
		// tile.
		var eyes = from a in Enumerable.Range(0, 72) from d in new[] { 30f, 60f, 90f, 120f }
			let g = top + Quaternion.Euler(0f, a * 5f, 0f) * new Vector3(0f, 0f, d)
			where tile.Contains(g.x, g.z)
			select new Vector3(g.x, tile.SampleHeight(g.x, g.z) + 1.5f, g.z);
		// The search radius reaches just past the tank; the flag turns the visibility check on or
		// off.
		Func<Vector3, bool, Unit> find = (e, check) => Unit.FindClosestEnemy(e, Vector3.Distance(e, top) + 1f, Unit.Faction.Player, check);
		Vector3 hidden = eyes.First(e => rise(e) > 0.5f), seen = eyes.First(e => rise(e) < -0.5f);
		Assert.Same(enemy, find(hidden, false));
		// With the check on, the ridge hides the tank, while without it the same tank is found.
		Assert.Null(find(hidden, true));
		Assert.Same(enemy, find(seen, true));
	}

	[Fact]
	public void ActivateOnPlayerProximityTurnsOnWithinItsDistanceAndOffBeyond110Percent()
	{
		Transform player = Frozen();
		foreach (Transform s in Made().SelectMany(Structures).Where(s => s.GetComponent<ActivateOnPlayerProximity>()))
		{
			float d = Vector3.Distance(s.position, player.position);
			// Between 150 and 165 either state is valid, so those objects are skipped.
			if (d < 150f || d > 165f) Assert.Equal(d < 150f, s.gameObject.activeSelf);
		}
		Transform site = Structures(First)[0];
		Vector3 toward = -new Vector3(site.position.x, 0f, site.position.z).normalized;
		foreach (float d in new[] { 100f, 160f, 170f, 160f, 100f })
		{
			bool was = site.gameObject.activeSelf;
			player.position = site.position + toward * d;
			Engine.Run(0.4f);
			// At 160 the state stays as it was; coming from 100 it stays on, and coming from 170
			// it stays off.
			Assert.Equal(d == 160f ? was : d < 150f, site.gameObject.activeSelf);
		}
	}

	[Fact]
	public void FlatteningLevelsToTheCentreAndRampsBackToTheNoise()
	{
		// Without placeables the tiles are still made, bare
		Frozen(true);
		// The list is static: the next scene, as the start loads it, makes it again from its own config
		Placeables.SetValue(null, null);
		// No structures were placed on any tile.
		Assert.Empty(Made().SelectMany(m => m.terrain.transform.Cast<Transform>()));
		ProceduralTerrain t = First;
		float[,] before = (float[,])t.heightmapData.Clone();
		// Inside the tile, and from before its minimum (x = -126 is its sample 2)
		foreach (int cx in new[] { 10, -126 })
		{
			// The target height is normalised by the terrain's height scale to match the
			// heightmap's 0..1 values.
			float centre = t.SampleHeight(cx, 20f) / t.size.y;
			new FlattenTerrain(new Vector2(cx, 20f), 5f, 10f).Execute(t);
			// Row 148 and column offset 128 show that the tile starts at -128 with one sample per
			// unit; for cx = -126 the walk starts at x = -2, which is column 0.
			for (int x = Mathf.Max(-20, -128 - cx); x <= 20; ++x)
			{
				float d = Mathf.Abs(x), old = before[148, cx + x + 128];
				// Flat within radius 5, then ramping back over 10; at distance 10 the value is
				// halfway between the centre and the old height.
				Assert.Equal(d <= 5f ? centre : Mathf.Lerp(centre, old, (d - 5f) / 10f), t.heightmapData[148, cx + x + 128], 1e-5);
			}
		}
		// A flat circle wider than the tile, from before its minimum past its far edge, levels all of it
		float level = t.SampleHeight(21f, 21f) / t.size.y;
		// A radius of 300 from (21, 21) covers the whole tile.
		new FlattenTerrain(new Vector2(21f, 21f), 300f, 0f).Execute(t);
		Assert.All(t.heightmapData.Cast<float>(), h => Assert.Equal(level, h, 1e-5));
	}

	[Fact]
	public void NoiseIsTheSameForTheSameSeedAndStaysInRange()
	{
		foreach (NoiseQuality q in new[] { NoiseQuality.Low, NoiseQuality.Standard, NoiseQuality.High })
		{
			double min = 1, max = -1;
			int same = 0;
			for (int i = 0; i < 3000; ++i)
			{
				double x = i * 3.7 - 5000, z = i * 1.3, v = Noise(1, q).GetValue(x, 0.5, z);
				Assert.Equal(v, Noise(1, q).GetValue(x, 0.5, z));
				// Counts the samples that seed 2 gives the same value, which must stay under 30 of
				// 3000.
				if (v == Noise(2, q).GetValue(x, 0.5, z)) ++same;
				min = Math.Min(min, v);
				max = Math.Max(max, v);
			}
			// Values must stay within -1..1 and spread more than 1.2.
			Assert.True(min >= -1 && max <= 1 && max - min > 1.2, q + ": " + min + ".." + max);
			Assert.True(same < 30);
		}
	}

	static RidgedMultifractal Noise(int seed, NoiseQuality q)
	{
		return new RidgedMultifractal { Seed = seed, Frequency = 0.01, OctaveCount = 4, Lacunarity = 2.5, NoiseQuality = q };
	}

	[Fact]
	public void PlacementIsSeededAndKeepsStructuresApartInsideTheQuad()
	{
		List<PlacementTree.Entry> list = Place(7);
		// 30 entries are offered and some are rejected, but at least 4 must fit.
		Assert.InRange(list.Count, 4, 29);
		foreach (PlacementTree.Entry a in list)
		{
			// Each entry lies inside the quad by half its size.
			Assert.InRange(a.pos.x, -50f + a.size / 2, 50f - a.size / 2);
			Assert.InRange(a.pos.y, a.size / 2, 100f - a.size / 2);
			// Two entries are at least the average of their sizes apart.
			foreach (PlacementTree.Entry b in list) if (a != b) Assert.True((a.pos - b.pos).magnitude >= (a.size + b.size) / 2);
		}
		Assert.Equal(list.Select(e => e.pos), Place(7).Select(e => e.pos));
		Assert.NotEqual(list.Select(e => e.pos), Place(8).Select(e => e.pos));
	}

	static List<PlacementTree.Entry> Place(uint seed)
	{
		// The seed is static and must be set before the tree is built.
		PlacementTree.seed = seed;
		var tree = new PlacementTree { min = new Vector2(-50f, 0f), max = new Vector2(50f, 100f) };
		tree.Partition(4f, 4f);
		for (int i = 0; i < 30; ++i) tree.Add(null, i % 2 == 0 ? 30f : 11f, 0f, 0f);
		var list = new List<PlacementTree.Entry>();
		tree.Collect(list);
		return list;
	}
}
