using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class KitComponentTests
{
	/// <summary>From the start: signs in, loads "Frozen" and runs until the terrain's radar sites are up and the player's tank
	/// has spawned.</summary>
	static GameObject Frozen()
	{
		Client.SignIn();
		// StaticInitializer remembers what it spawned, and ProceduralTerrain the placeables' prefabs, for the life of the program;
		// each test is a new program
		((List<string>)typeof(StaticInitializer).GetField("mInitialized", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		typeof(ProceduralTerrain).GetField("mPlaceables", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Application.LoadLevel("Frozen");
		Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType(typeof(RadarSite)).Length > 0 && GameObject.Find("Player").GetComponent<Unit>(), 15f));
		Engine.Run(0.05f);
		return GameObject.Find("Player");
	}

	/// <summary>Leaves no tile half made: ProceduralTerrain counts tiles being made in a static that outlives the scene.</summary>
	static void TilesMade() { Assert.True(Engine.RunUntil(() => ProceduralTerrain.finishedInitializing, 15f)); }

	static Color[] Skin(string tank)
	{
		Material m = GameObject.Find(tank).transform.Find("Body").renderer.material;
		return new[] { m.GetColor("_Color0"), m.GetColor("_Color1"), m.GetColor("_Color2") };
	}

	[Fact]
	public void EnemyRadarSitesOnTheTerrainWeakenThePlayersRadarAndASiteWithoutAUnitGoes()
	{
		GameObject player = Frozen();
		var site = (RadarSite)Object.FindObjectOfType(typeof(RadarSite));
		Assert.Equal("Radar Site", site.name);
		Assert.Equal(2, site.faction);
		player.transform.position = site.transform.position + new Vector3(3f, 0f, 0f);
		Assert.InRange(RadarSite.GetEffectOn(player.transform.position, player.GetComponent<Unit>().faction), 0f, 0.1f);

		var lone = new GameObject("Lone Site").AddComponent<RadarSite>();
		Engine.Run(0.05f);
		Assert.True(lone == null);
		Assert.True(Client.Logged("Expected to find a Unit"));
		TilesMade();
	}

	[Fact]
	public void FrozenUnitsStandOnTheTerrainFightRespawnAndTheMissionsKillsReachTheProfile()
	{
		GameObject player = Frozen();
		Unit me = player.GetComponent<Unit>();
		Unit point = Unit.list.Where(u => u.name == "Respawn Point").OrderBy(u => Vector3.Distance(u.transform.position, player.transform.position)).First();
		Assert.True(Engine.RunUntil(() => point.faction == me.faction, 7f), "claimed");
		foreach (Unit u in Unit.list.Where(u => u.name == "Enemy Tank" || u.name == "Respawn Point" || u == me))
			Assert.InRange(u.transform.position.y - TerrainTools.SampleHeight(u.transform.position), -1f, 1f);

		// Beside an enemy tank both guns fire
		Unit enemy = Unit.list.Where(u => u.name == "Enemy Tank").OrderBy(u => Vector3.Distance(u.transform.position, player.transform.position)).First();
		Vector3 near = enemy.transform.position - new Vector3(25f, 0f, 0f);
		near.y = TerrainTools.SampleHeight(near) + 1f;
		player.transform.position = near;
		Assert.True(Engine.RunUntil(() => enemy.currentHealth < enemy.baseHealth && me.currentHealth < me.baseHealth, 10f), "both fire");

		// Two kills win the mission, which saves them in the player's profile; destroyed, the player comes back at its point
		foreach (Unit tank in Unit.list.Where(u => u.name == "Enemy Tank").Take(2).ToArray()) tank.ApplyDamage(me, 1e5f, Ammunition.DamageType.Explosive);
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("Profile0Kills") == 2, 3f));
		me.ApplyDamage(Unit.list.First(u => u.faction == 2), 1e5f, Ammunition.DamageType.Explosive);
		Assert.True(Engine.RunUntil(() => Unit.list.Any(u => u.name == "Player" && Vector3.Distance(u.transform.position, point.transform.position) < 4f), 6f), "respawned");
		TilesMade();
	}

	[Fact]
	public void ProfilesPaintTanksFromFactionOrSavedColoursAndKeepStats()
	{
		GameObject player = Frozen();
		Profile p = Profile.GetPlayerProfile();
		Unit unit = player.GetComponent<Unit>();
		Color[] prefab = { new Color(0.4f, 0.45f, 0.3f), new Color(0.2f, 0.2f, 0.2f), Color.black };
		Assert.Same(player.GetComponent<Profile>(), p);
		Assert.Equal(100, unit.faction);
		Assert.Equal(prefab, Skin("Player"));
		Assert.Equal(new[] { Color.red, Color.white, Color.black }, Skin("Hover Tank"));
		Assert.Equal(2, GameObject.Find("Hover Tank").GetComponent<Unit>().faction);

		// SetTankProperties applies the player's saved colours and faction, then goes
		p.SetProfileColors(Color.green, Color.blue, Color.cyan);
		unit.faction = 7;
		player.AddComponent<SetTankProperties>();
		Engine.Run(0.05f);
		Assert.Equal(new[] { Color.green, Color.blue, Color.cyan }, Skin("Player"));
		Assert.Equal(100, unit.faction);
		Assert.Null(player.GetComponent<SetTankProperties>());

		p.SaveStat("Turret Destroyed", 5);
		p.SaveStat("Turret Destroyed", 3);
		Assert.Equal(8, p.ReadStat("Turret Destroyed"));
		Assert.Equal(8, PlayerPrefs.GetInt("Profile0Turret Destroyed"));
		p.DeleteProfile();
		Assert.Equal(0, p.ReadStat("Turret Destroyed"));
		Assert.False(PlayerPrefs.HasKey("Profile0_Color0"));
		Assert.Equal(prefab, Skin("Player"));
		TilesMade();
	}

	[Fact]
	public void FactionColoursFallBackToTheProfileOrInvisible()
	{
		Engine.Reset();
		PlayerPrefs.Open("prefs-kit.txt");
		PlayerPrefs.DeleteAll();
		GameConfig config = null;
		Profile p = null;
		Engine.Loading(delegate
		{
			config = new GameObject("Config").AddComponent<GameConfig>();
			config.factionColors = new[] { new GameConfig.FactionColor { main = Color.red } };
			var tank = new GameObject("Tank");
			Material skin = tank.AddComponent<MeshRenderer>().material;
			skin.name = "Tank Skin";
			skin.SetColor("_Color0", Color.grey);
			p = tank.AddComponent<Profile>();
			p.playerProfile = true;
		});
		Color invisible = new Color(0, 0, 0, 0);
		Assert.Equal(new[] { invisible, invisible, invisible }, Colors(config.GetFactionColor(-1)));
		Assert.Same(config.factionColors[0], config.GetFactionColor(0));
		Assert.Equal(new[] { Color.grey, Color.white, Color.white }, Colors(config.GetFactionColor(1)));
		ToolsUI.SetColor("Profile0_Color1", Color.blue);
		Assert.Equal(new[] { Color.grey, Color.blue, Color.white }, Colors(config.GetFactionColor(5)));
		p.enabled = false;
		Assert.Equal(invisible, config.GetFactionColor(1).main);
	}

	static Color[] Colors(GameConfig.FactionColor c) { return new[] { c.main, c.secondary, c.minor }; }

	[Fact]
	public void SmallComponentsDoTheirPartInTheScene()
	{
		bool fog = RenderSettings.fog;
		Color ambient = RenderSettings.ambientLight;
		GameObject player = Frozen();
		Unit unit = player.GetComponent<Unit>();

		// Render settings, camera, the persistent Core and the once-only Detonator config
		var settings = (SceneRenderSettings)Object.FindObjectOfType(typeof(SceneRenderSettings));
		Assert.True(RenderSettings.fog);
		Assert.Equal(settings.ambientColor, RenderSettings.ambientLight);
		Assert.Equal(settings.fogColor, MainCamera.main.backgroundColor);
		Assert.Same(Camera.main, MainCamera.main);
		Assert.Same(GameObject.Find("Camera Rig").transform, MainCamera.main.transform.parent);
		Assert.Single(Object.FindObjectsOfType(typeof(core)));
		DetonatorConfig detonator = DetonatorConfig.Instance;
		Assert.Equal("Detonator Config", detonator.name);
		Assert.Equal("FireballA-Default", detonator.defaultFireballAMaterial.name);
		Assert.Null(GameObject.Find("Static Initializer"));

		// Shield and its light follow the shields; a unit without shields loses its shield
		Transform shield = player.transform.Find("Shield");
		unit.mCurrentShields = 25f;
		Engine.Run(0f);
		float s = unit.shieldsPercent, fade = 1f - 2f * s;
		Assert.Equal(1f - fade * fade, shield.renderer.material.color.a, 3);
		Assert.Equal(Mathf.Lerp(0.25f, 2f, s), shield.GetComponent<Light>().intensity, 3);
		GameObject hover = GameObject.Find("Hover Tank");
		Assert.False(hover.transform.Find("Shield").renderer.enabled);
		Assert.Null(hover.GetComponentInChildren<Shield>());

		// The player's turret light stays on, and blinks off while health is under 75%
		Light turret = player.transform.Find("Turret").GetComponent<Light>();
		Assert.True(Engine.RunUntil(() => turret.intensity > 0.95f, 3f));
		unit.mCurrentHealth = 500f;
		Assert.True(Engine.RunUntil(() => !turret.enabled, 4f));
		unit.mCurrentHealth = 1000f;

		// Dust by the hover tank's speed, full at 20
		var dust = hover.GetComponentInChildren<ParticleEmitter>();
		foreach (float v in new[] { 10f, 40f })
		{
			hover.rigidbody.velocity = new Vector3(0f, 0f, v);
			Engine.Run(0.05f);
			Assert.Equal(Mathf.Min(1f, v / 20f), dust.maxEnergy, 3);
		}

		// The antenna turns half a turn a second; the download icon 1000 degrees a second back about z
		Transform antenna = player.transform.Find("Antenna"), icon = GameObject.Find("Download").transform;
		Quaternion a0 = antenna.localRotation, d0 = icon.rotation;
		float t0 = Time.time;
		Engine.Run(0.2f);
		float dt = Time.time - t0;
		Assert.InRange(Quaternion.Angle(a0 * Quaternion.AngleAxis(180f * dt, Vector3.up), antenna.localRotation), 0f, 0.5f);
		Assert.InRange(Quaternion.Angle(Quaternion.Euler(0f, 0f, -1000f * dt) * d0, icon.rotation), 0f, 0.5f);

		// One bunker of the outpost, given faction 2
		Transform outpost = GameObject.Find("Outpost").transform;
		Transform bunker = outpost.Cast<Transform>().Single(b => b.gameObject.activeSelf);
		Assert.Same(bunker.gameObject, outpost.GetComponent<ActivateRandom>().activePreset);
		Assert.Equal(2, bunker.GetComponent<Unit>().faction);
		Assert.Null(outpost.GetComponent<SetChildrenFaction>());

		// Mouse X turns the turret 15 degrees a frame; a drag spins the unit; the camera follows the player
		Transform gun = turret.transform;
		Quaternion g0 = gun.localRotation, r0 = player.transform.localRotation;
		Input.SetAxis("Mouse X", 1f);
		Engine.Run(0f);
		Input.SetAxis("Mouse X", 0f);
		Assert.Equal(15f, Quaternion.Angle(g0, gun.localRotation), 2);
		player.SendMessage("OnDrag", new Vector2(20f, 0f));
		Assert.Equal(10f, Quaternion.Angle(r0, player.transform.localRotation), 2);
		Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);
		Assert.Same(player.transform, FollowCamera.target);
		player.transform.position += new Vector3(40f, 0f, 0f);
		Engine.Run(2f);
		Assert.InRange(Vector3.Distance(MainCamera.main.transform.position, player.transform.position + Vector3.up * 3f), 0f, 25f);

		// A touch drag on the background: 100 px right gives 0.5, which drifts back a tenth each physics step
		GameObject fon = Client.Drag(0.05f);
		Assert.InRange(FonInput.fonInput.x, 0.05f, 0.5f);
		Assert.Equal(0f, FonInput.fonInput.y);
		fon.SendMessage("OnPress", false);
		Assert.True(FonInput.fire);
		Assert.Equal(Vector2.zero, FonInput.fonInput);
		Input.mousePosition = Vector3.zero;

		Sound.Play(AudioClip.Create("Boom", 0.2f), Vector3.one);
		GameObject boom = GameObject.Find("Sound");
		Assert.True(boom.audio.isPlaying);
		Assert.True(Engine.RunUntil(() => boom == null, 1f));

		// Back to the garage: render settings restored, still one Core, the config kept and not made twice
		GameObject coreGO = persistent.thisScript.gameObject;
		TilesMade();
		Application.LoadLevel(0);
		Engine.Run(0.1f);
		Assert.Equal(fog, RenderSettings.fog);
		Assert.Equal(ambient, RenderSettings.ambientLight);
		Assert.Same(coreGO, persistent.thisScript.gameObject);
		Assert.Single(Object.FindObjectsOfType(typeof(core)));
		Engine.Loading(() => new GameObject("Again").AddComponent<StaticInitializer>().prefabs = new[] { (GameObject)Resources.Load("Detonator Config") });
		Engine.Run(0.05f);
		Assert.Same(detonator, DetonatorConfig.Instance);
		Assert.Single(Object.FindObjectsOfType(typeof(DetonatorConfig)));
	}
}
