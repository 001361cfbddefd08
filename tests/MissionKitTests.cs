/*
 * Exercises the mission kit in the test engine: each test builds a scene through Scene, drives it
 * with Engine.Run, RunUntil or Frame and simulated Input, then asserts on objectives, vehicles,
 * respawning, the tutorial and optional components. Scene resets the engine and wipes a dedicated
 * prefs file before each build, so no test sees another's objects or stored stats. U, Car, Kill
 * and Hold are the shared builders and actions, and Gear reads the vehicle's private gear field by
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MissionKitTests
{
	/// <summary>
	/// Unit view ids come from this counter, which U increments before use, so the first unit gets
	/// 701; Scene never resets it, so ids keep rising across tests in one process.
	/// </summary>
	static int views = 700;

	// With the Core's photon that Unit reads; no room: this client is the master
	static void Scene(System.Action build)
	{
		Engine.Reset();
		// Opening this file and then deleting every key makes Profile stats start at zero, which
		// the kill and death counts asserted in the first test rely on.
		PlayerPrefs.Open("prefs-missionkit.txt");
		PlayerPrefs.DeleteAll();
		Engine.Loading(delegate
		{
			new GameObject("Core").AddComponent<photon>().gameObject.AddComponent<core>();
			build();
		});
		// Core's Start takes its second step in the second frame, however slow the first
		Engine.Frame();
		Engine.Run(0.05f);
	}

	static Unit U(string name, float x, float z, int faction, int shields = 0)
	{
		// Builds a unit with a fresh view id and a 3×2×5 box collider centred one unit up; faction
		// is a plain int and shields default to none.
		var go = new GameObject(name) { transform = { position = new Vector3(x, 0f, z) } };
		go.AddComponent<PhotonView>().viewID = ++views;
		var box = go.AddComponent<BoxCollider>();
		box.center = Vector3.up;
		box.size = new Vector3(3f, 2f, 5f);
		// The child body sits at the collider's centre with the collider's size as its scale, so
		// its renderer covers the same volume as the box.
		new GameObject("Body") { transform = { parent = go.transform, localPosition = Vector3.up, localScale = box.size } }.AddComponent<MeshRenderer>();
		var unit = go.AddComponent<Unit>();
		unit.faction = faction;
		unit.baseShields = shields;
		return unit;
	}

	/// <summary>
	/// Deals 1e4 explosive damage, then runs a zero-length step so the death is handled before the
	/// caller asserts.
	/// </summary>
	static void Kill(Unit unit, Unit by) { unit.ApplyDamage(by, 1e4f, Ammunition.DamageType.Explosive); Engine.Run(0f); }

	/// <summary>
	/// With zero seconds the key is still down for the step that Run(0f) performs, which is enough
	/// to register one press.
	/// </summary>
	static void Hold(KeyCode key, float seconds) { Input.Press(key); Engine.Run(seconds); Input.Release(key); }

	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// A full 3D distance, so the object must also be near y = 0, within 0.3 of (0, 0, z).
	/// </summary>
	static bool At(GameObject go, float z) { return Vector3.Distance(go.transform.position, new Vector3(0f, 0f, z)) < 0.3f; }

	/// <summary>
	/// Gravity is off so the car stays put in scenes without ground. Wheel i goes right when even
	/// and front when i &lt; 2, giving front-right, front-left, back-right and back-left in the
	/// order they are assigned.
	/// </summary>
	static Vehicle Car(int faction)
	{
		GameObject go = U("Car", 0f, 0f, faction, 100).gameObject;
		go.AddComponent<Rigidbody>().useGravity = false;
		var car = go.AddComponent<Vehicle>();
		var w = new Transform[4];
		for (int i = 0; i < 4; i++) w[i] = new GameObject("Wheel") { transform = { parent = go.transform, localPosition = new Vector3(i % 2 == 0 ? 1.5f : -1.5f, 0.4f, i < 2 ? 1.8f : -1.8f) } }.transform;
		car.wheelFR = w[0]; car.wheelFL = w[1]; car.wheelBR = w[2]; car.wheelBL = w[3];
		var gun = new GameObject("Gun") { transform = { parent = go.transform } }.AddComponent<TurningTurret>();
		gun.gunBarrel = gun.firingPoint = gun.transform;
		new GameObject("Shells") { transform = { parent = gun.transform } }.AddComponent<Ammunition>();
		return car;
	}

	/// <summary>
	/// The tests read gear 0 as reverse, 1 as first and 2 as second.
	/// </summary>
	static int Gear(Vehicle car) { return (int)typeof(Vehicle).GetField("mCurrentGear", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car); }

	[Fact]
	public void ObjectivesCountKillsAndCapturesAndStatsGoToTheProfile()
	{
		Mission mission = null;
		Unit me = null, ally = null, flag = null;
		var tanks = new Unit[2];
		Scene(delegate
		{
			mission = new GameObject("Mission").AddComponent<Mission>();
			mission.successMessages = new[] { "won", "won!" };
			mission.gameObject.AddComponent<Stats>();
			mission.gameObject.AddComponent<ProceduralMission>().objectives = new[] {
				new ProceduralMission.Objective { matchingUnitPrefix = "Tank", objectiveText = "Destroy tanks", targetCount = 2 },
				new ProceduralMission.Objective { type = ProceduralMission.Type.Capture, matchingUnitPrefix = "Flag", objectiveText = "Take flag", targetCount = 1 } };
			new GameObject("Profile").AddComponent<Profile>().playerProfile = true;
			me = U("Player", 0f, 0f, Unit.Faction.Player);
			me.gameObject.AddComponent<TrackPlayerStats>();
			ally = U("Ally", 5f, 0f, Unit.Faction.PlayerAlly);
			for (int i = 0; i < 2; i++) tanks[i] = U("Tank", 10f * i, 20f, 0);
			// The name begins with "Flag", so the capture objective's prefix matches it, just as
			// "Tank" matches both tanks.
			flag = U("Flag Pole", 0f, 40f, 0);
		});
		Engine.Run(0.4f);
		// Objectives attach only to units whose names match their prefixes, so the player carries
		// neither.
		Assert.True(tanks[1].GetComponent<DestroyObjective>() && flag.GetComponent<CaptureObjective>() && !me.GetComponent<DestroyObjective>() && !me.GetComponent<CaptureObjective>());
		Assert.Equal(new[] { "- Destroy tanks (0/2)", "- Take flag (0/1)" }, Mission.primaryObjectives.Select(o => o.text));

		// One tank falls to the player and one to the ally, and both count toward 2/2; the
		// player's own death between them supplies the Deaths and "Destroyed by Tank" stats.
		Kill(tanks[0], me);
		Kill(me, tanks[1]);
		Kill(tanks[1], ally);
		Assert.True(Engine.RunUntil(() => Mission.primaryObjectives[0].text == "- (Done) Destroy tanks (2/2)", 1f));
		Engine.Run(0.4f);
		// Destroy is done but capture is not, so the mission keeps running.
		Assert.False(mission.missionIsOver);
		// Turning the flag to the player's ally side counts as the capture.
		flag.faction = Unit.Faction.PlayerAlly;
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 1f));
		Assert.True(mission.successful && mission.successMessages.Contains(mission.finalMessage));
		// Only the player's own kill counts, not the ally's; with one kill and one death the Kill
		// Ratio reads 100.
		Assert.Equal(new[] { 1, 1, 1, 1, 100 }, new[] { "Kills", "Deaths", "Tank Destroyed", "Destroyed by Tank", "Kill Ratio" }.Select(Profile.GetPlayerProfile().ReadStat));
	}

	[Fact]
	public void AIDrivesAtTheClosestEnemyAndFartherFor5sWhenHurt()
	{
		Vehicle car = null;
		Unit near = null, far = null;
		Scene(delegate
		{
			car = Car(2);
			car.gameObject.AddComponent<AIVehicleController>();
			// Near sits at x = 10, to the car's right, and Far lies straight ahead at z = 60.
			near = U("Near", 10f, 30f, 1);
			far = U("Far", 0f, 60f, 1);
		});
		// Over 0.7 of its range away: toward it, steering right
		Assert.True(Engine.RunUntil(() => car.acceleration > 0.9f, 2f));
		var front = car.GetComponentInChildren<WheelCollider>();
		// The first WheelCollider found under the car has to carry the throttle and a steer angle
		// above 2°.
		Assert.True(car.steering > 0.25f && car.brake < 0.1f && front.motorTorque > 0f && front.steerAngle > 2f);
		// Under a quarter: backs away
		near.transform.position = new Vector3(0f, 0f, 6f);
		// Reversing means negative acceleration together with gear 0.
		Assert.True(Engine.RunUntil(() => car.acceleration < -0.9f && Gear(car) == 0, 2f));
		// Near is now dead ahead at z = 6, so steering stays near zero.
		Assert.InRange(car.steering, -0.1f, 0.1f);
		// With Near gone, Far at 60 is the only enemy left.
		Object.Destroy(near.gameObject);
		Engine.Run(0.2f);
		// Hurt (shields): twice its range for 5 s, so the enemy at 60
		car.GetComponent<Unit>().ApplyDamage(far, 20f, Ammunition.DamageType.Electric);
		float hit = Time.time;
		Assert.True(Engine.RunUntil(() => car.acceleration > 0.5f, 2f));
		Assert.True(Engine.RunUntil(() => car.acceleration < 0.1f, 8f));
		// The window from 4.8 to 7 s leaves room for step granularity around the 5 s hurt period.
		Assert.InRange(Time.time - hit, 4.8f, 7f);
		// Idle, unseen for 3 s: it stops
		Assert.False(car.rigidbody.isKinematic);
		Assert.True(Engine.RunUntil(() => car.rigidbody.isKinematic, 4f));
	}

	[Fact]
	public void AIVehicleDrivesOnItsWheelsThroughItsGears()
	{
		Vehicle car = null;
		Scene(delegate
		{
			var ground = new GameObject("Ground").AddComponent<BoxCollider>();
			// The box is 1 thick and centred at y = −0.5, so its top is the plane y = 0.
			ground.center = new Vector3(0f, -0.5f, 0f);
			ground.size = new Vector3(400f, 1f, 400f);
			car = Car(2);
			car.rigidbody.useGravity = true;
			car.rigidbody.mass = 2000f;
			car.gameObject.AddComponent<AIVehicleController>();
			U("Enemy", 0f, 39f, 1);
		});
		Assert.True(Engine.RunUntil(() => Gear(car) == 2, 3f));
		Vector3 at = car.transform.position;
		// The car has moved forward more than 3 units, and y staying within 0.01 of zero shows it
		// resting on its wheels on the ground.
		Assert.True(at.z > 3f && Mathf.Abs(at.y) < 0.01f, at.ToString());
	}

	[Fact]
	public void KeysDriveTheVehicleThroughItsGearsAndInputDirection()
	{
		Vehicle car = null;
		Scene(delegate
		{
			car = Car(1);
			car.gameObject.AddComponent<PlayerVehicleController>();
			new GameObject("Camera").AddComponent<InputDirection>();
		});
		Input.Press(KeyCode.W);
		// isEditor is true only while D is held and is reset straight after.
		Application.isEditor = true;
		Hold(KeyCode.D, 0.1f);
		Application.isEditor = false;
		// W and D together give full throttle and full right steering, with a controller magnitude
		// of 1 at 45°.
		Assert.Equal(new[] { 1f, 1f, 1f, 45f }, new[] { car.acceleration, car.steering, InputDirection.controllerMagnitude, Mathf.Round(InputDirection.controllerAngle) });
		// 255 wheel rpm: 3800 in first, so up once, to 1500 in second
		car.rigidbody.velocity = new Vector3(0f, 0f, 10f);
		Assert.True(Engine.RunUntil(() => Gear(car) == 2, 2f));
		Engine.Run(1.2f);
		// After a further 1.2 s it is still in second, so it neither shifts back down nor climbs
		// again at that speed.
		Assert.Equal(2, Gear(car));
		// Stopped: down to first; S in first selects reverse
		car.rigidbody.velocity = Vector3.zero;
		Input.Release(KeyCode.W);
		Input.Press(KeyCode.S);
		Assert.True(Engine.RunUntil(() => Gear(car) == 0, 2f));
		Engine.Run(0.3f);
		// In reverse the wheel torque is negative.
		Assert.True(car.GetComponentInChildren<WheelCollider>().motorTorque < 0f);
		Input.Release(KeyCode.S);
		Hold(KeyCode.Space, 0.5f);
		// Holding Space for 0.5 s builds the brake above 2.
		Assert.True(car.brake > 2f);
	}

	[Fact]
	public void PlayerSpawnsClaimsHealsRespawnsAndFailsWithNoPoint()
	{
		Scene(KitScenes.Tutorial);
		GameObject tank = Find("Player");
		Unit unit = tank.GetComponent<Unit>(), point = Find("Respawn Point 1").GetComponent<Unit>();
		var respawner = tank.GetComponentInChildren<RespawnUnit>();
		// The player tank spawns at z = 2 and carries its respawner as a child named "Respawner".
		Assert.True(At(tank, 2f) && respawner.name == "Respawner");
		// With progress at 0.99, a single 0.1 s step finishes the capture.
		point.GetComponent<Capturable>().captureProgress = 0.99f;
		Engine.Run(0.1f);
		Assert.Equal(Unit.Faction.Player, point.faction);
		unit.mCurrentHealth = 500f;
		Engine.Run(0.3f);
		// On a claimed point, health set to 500 recovers to between 530 and 640 within 0.3 s.
		Assert.InRange(unit.currentHealth, 530f, 640f);
		Assert.Contains("- Claim the respawn points (1/2)", Mission.primaryObjectives.Select(o => o.text));

		// Destroyed: back after its delay at its own point, not the unclaimed one
		respawner.respawnDelay = 0.5f;
		// Moving the respawner away shows that the respawn position comes from the claimed point,
		// not from the respawner itself.
		respawner.transform.position = new Vector3(0f, 0f, 25f);
		Kill(unit, Find("Enemy Tank").GetComponent<Unit>());
		Engine.Run(0.3f);
		// While the respawn delay runs, the respawner has no parent.
		Assert.Null(respawner.transform.parent);
		Assert.True(Engine.RunUntil(() => respawner.transform.parent, 1f));
		Engine.Run(0.1f);
		tank = respawner.transform.parent.gameObject;
		// The replacement tank keeps the name "Player" and appears back at z = 2.
		Assert.True(tank.name == "Player" && At(tank, 2f));

		// Its point taken: none to return to
		point.faction = 0;
		Kill(tank.GetComponent<Unit>(), point);
		Assert.True(Engine.RunUntil(() => Mission.Instance.missionIsOver, 2f));
		Assert.Equal("Next time claim a nearby respawn\npoint before venturing forth.", Mission.Instance.finalMessage);
		// After the failure the respawner stays detached.
		Assert.Null(respawner.transform.parent);
	}

	[Fact]
	public void FirstSpawnAtTheClosestUnclaimedPointThenOfItsFaction()
	{
		RespawnUnit respawner = null;
		Unit foe = null;
		Scene(delegate
		{
			int[] sides = { 1, -1, 1, -1 }, at = { 5, 20, 30, 400 };
			// Points stand at x = 5, 20, 30 and 400 with factions 1, −1, 1 and −1; foe ends up as
			// the last point, at x = 400.
			for (int i = 0; i < 4; i++) (foe = U("Point", at[i], 0f, sides[i])).gameObject.AddComponent<RespawnPoint>();
			respawner = new GameObject("Tank").AddComponent<RespawnUnit>();
			respawner.useTerrain = false;
			respawner.respawnDelay = 0f;
			// Spawned tanks are blank objects whose Unit has faction 1.
			respawner.prefab = Engine.Prefab("Blank", go => go.AddComponent<PhotonView>().gameObject.AddComponent<Unit>().faction = 1);
		});
		// The first spawn goes to x = 20, the nearest faction −1 point, and passes over the
		// faction 1 point at 5.
		Assert.Equal(20f, Find("Tank").transform.position.x);
		// The search returns null even though a faction −1 point stands 400 away at x = 400.
		Assert.Null(RespawnPoint.FindClosest(new Vector3(800f, 0f, 0f), -1));
		respawner.transform.parent.position = new Vector3(26f, 0f, 0f);
		Kill(Find("Tank").GetComponent<Unit>(), foe);
		Engine.Run(0.1f);
		// From x = 26, the point at 30 is 4 away against 21 for the point at 5, so the respawn
		// picks the nearest faction 1 point.
		Assert.Equal(30f, Find("Tank").transform.position.x);
	}

	[Fact]
	public void TutorialShowsItsLinesDropsTheFieldAndEndsWithTheBase()
	{
		var drawn = new List<string>();
		GUI.Drawn += drawn.Add;
		Scene(KitScenes.Tutorial);
		Engine.Run(0.1f);
		// Clears the capture list, then has Config draw one GUI pass, so drawn holds only the
		// current screen.
		System.Action screen = delegate { drawn.Clear(); Find("Config").SendMessage("_OnGUI"); };
		screen();
		Assert.Contains("Stay on the respawn point to claim it.", drawn);
		Find("Respawn Point 1").GetComponent<Capturable>().captureProgress = 0.99f;
		Engine.Run(0.1f);
		screen();
		Assert.Contains("The force field is down. Drive north.", drawn);
		// The force field is gone only after one more step.
		Engine.Run(0f);
		Assert.Null(Find("Force Field"));

		// The keys hint stays up until each of W, A, S and D has been pressed once.
		foreach (KeyCode key in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D })
		{
			Assert.NotNull(Find("Keys"));
			Hold(key, 0f);
		}
		Engine.Run(0f);
		Assert.Null(Find("Keys"));

		Find("Player").transform.position = new Vector3(0f, 0f, 50f);
		Engine.Run(0.1f);
		screen();
		Assert.Contains("The enemy base lies ahead.", drawn);
		Engine.Run(0f);
		// Reaching z = 50 removes the first step's object.
		Assert.Null(Find("Step 1"));
		Kill(Find("Enemy Base").GetComponent<Unit>(), Find("Player").GetComponent<Unit>());
		Assert.True(Mission.Instance.missionIsOver && Mission.Instance.successful);
		screen();
		Assert.Contains("The base is destroyed. Well done!", drawn);
		// GUI.Drawn is static, so the handler must be removed or it would keep collecting in later
		// tests.
		GUI.Drawn -= drawn.Add;
	}

	[Fact]
	public void MissionWinsOutrightTakesAnObjectiveOnceAndFailsOneOnRequest()
	{
		Mission mission = null;
		var ended = new List<bool>();
		Scene(delegate
		{
			mission = new GameObject("Mission").AddComponent<Mission>();
			mission.successMessages = new[] { "won" };
			mission.failureMessages = new[] { "lost" };
		});
		Assert.True(Mission.isInProgress);
		Mission.AddStatusCallback(ended.Add);
		// Win: over at once, telling the status callbacks once and with a final message
		Mission.Win();
		// The second Win must change nothing: ended.Single() below proves the callbacks ran only
		// once.
		Mission.Win();
		Engine.Run(0.4f);
		Assert.True(mission.missionIsOver && mission.successful && !Mission.isInProgress && mission.finalMessage == "won" && ended.Single());

		Mission.ResetMission();
		ended.Clear();
		Mission.ObjectiveStatusCallback hold = s => { s.text = "Hold"; s.progress = 1f; }, mark = s => { s.text = "Mark"; s.progress = 0.5f; s.changed = true; };
		Mission.AddObjective(hold, true);
		// Adding the same delegate twice registers it once, as the count of 2 below shows.
		Mission.AddObjective(hold, true);
		Mission.AddObjective(mark, true);
		Engine.Run(0.4f);
		// The objective flagged changed takes the colour (1, 0.5, 0, 0), and the mission is not
		// over because mark sits at only 0.5.
		Assert.True(Mission.primaryObjectives.Count == 2 && Mission.primaryObjectives[1].color == new Color(1f, 0.5f, 0f, 0f) && !mission.missionIsOver);
		Mission.RemoveObjective(mark);
		Mission.FailObjective(hold);
		Assert.True(Engine.RunUntil(() => mission.missionIsOver, 1f));
		// Failing hold overrides its progress of 1; the mission ends lost and the callback reports
		// false once.
		Assert.Equal(new object[] { "- (Failed) Hold", "lost", false, false }, new object[] { Mission.primaryObjectives.Single().text, mission.finalMessage, mission.successful, ended.Single() });
		Mission.RemoveStatusCallback(ended.Add);
	}

	[Fact]
	public void KitPartsWorkWithoutTheirOptionalPiecesAndTheCameraTakesEachEscapeOnce()
	{
		var errors = new List<string>();
		FollowCamera cam = null;
		Light light = null;
		Sound hum = null;
		GameObject boom = null;
		// Without ngui.gui the camera's pause follows Escape alone, from its very first step
		Ui gui = ngui.gui;
		// The original ngui.gui is saved and put back after the Escape checks.
		ngui.gui = null;
		Scene(delegate
		{
			cam = new GameObject("Camera").AddComponent<FollowCamera>();
			FollowCamera.target = U("Tank", 0f, 0f, 1).transform;
			(light = new GameObject("Shield Light").AddComponent<Light>()).gameObject.AddComponent<ShieldLight>();
			(hum = new GameObject("Engine").AddComponent<Sound>()).clip = AudioClip.Create("Hum", 1f);
			hum.minRange = 5f;
			hum.maxRange = 50f;
			boom = new GameObject("Boom");
			var bang = boom.AddComponent<DetonatorSound>();
			bang.audioClips = new[] { AudioClip.Create("Bang", 1f) };
			// With the detonator sound switched off, no AudioSource is ever added to the object.
			bang.on = false;
			boom.AddComponent<Detonator>();
			new GameObject("GUI").AddComponent<GUIManager>().gameObject.AddComponent<LoadingScreen>();
		});
		Debug.Logged += errors.Add;
		FieldInfo pause = typeof(FollowCamera).GetField("pause", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo fixedTime = typeof(Engine).GetField("fixedTime", BindingFlags.NonPublic | BindingFlags.Static);
		// One press of Escape pauses once, in a frame with no physics step (pressed just after a step) and in one with two
		foreach (float lag in new[] { 0.005f, 0.045f })
		{
			// Advances frames until the last fixed step falls within 0.005 s of real time, so the
			// press below lands just after a step.
			do Engine.Frame(); while (Time.realtimeSinceStartup - (float)fixedTime.GetValue(null) > 0.005f);
			// Busy-waits until lag seconds have passed since that step.
			while (Time.realtimeSinceStartup - (float)fixedTime.GetValue(null) < lag) { }
			Input.Press(KeyCode.Escape);
			Engine.Frame();
			Input.Release(KeyCode.Escape);
			float pressed = (float)fixedTime.GetValue(null);
			// Waits for the next fixed step after the press, so any extra handling of the same
			// press would already have happened.
			Engine.RunUntil(() => (float)fixedTime.GetValue(null) > pressed, 1f);
			// The first press pauses and the second unpauses; a press handled twice would leave
			// the wrong state.
			Assert.Equal(lag < 0.01f, (bool)pause.GetValue(cam));
		}
		ngui.gui = gui;

		// No unit: the shield light at its least; a switched-off detonator sound plays nothing; the sound's own ranges
		Assert.Equal(0.25f, light.intensity);
		Assert.Null(boom.GetComponent<AudioSource>());
		Assert.True(hum.Play());
		Assert.Equal(new[] { 5f, 50f }, new[] { hum.audio.minDistance, hum.audio.maxDistance });
		// A loading screen without a background draws its bar over the screen
		LoadingScreen.LoadLevel("Tutorial", true);
		Find("GUI").SendMessage("_OnGUI");
		Debug.Logged -= errors.Add;
		// Every Debug log line is captured, and none may begin with "Exception".
		Assert.DoesNotContain(errors, e => e.StartsWith("Exception"));
	}
}
