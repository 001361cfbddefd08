/*
 * Tests combat in two ways. Online tests sign in through Client, create a room and let a
 * PhotonPeer join as a second player with its own tank; they then watch the scene and the RPCs the
 * peer receives. Offline tests reset the engine and build bare Unit targets with no room, so this
 * client is the master. That lets ApplyDamage, a forcewave or a turret be called directly and
 * checked against exact numbers. Join reads the room's name, so TeamBattle or its free-for-all
 * twin must create the room first.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Reads the player's tank on every use, because a respawn replaces the old Unit.
	/// </summary>
	static Unit Mine { get { return core.photon.Player.GetComponent<Unit>(); } }

	/// <summary>A team game (type 2) that the game creates, so it is the master client, in group 1; then a peer joins in group 2.</summary>
	static void TeamBattle()
	{
		Client.SignIn();
		Assert.True(Client.Until(() => PhotonNetwork.connected));
		// The free-for-all test makes the same call with 1 as the third argument instead of 2.
		core.photon.CreateRoom("7", 4, 2, "Океан", 1, 5);
		Assert.True(Client.Until(() => core.photon.Player != null));
	}

	/// <summary>
	/// The returned peer is the other player. Its tank's view ID comes back through the out
	/// parameter and is copied into a local, because C# lambdas cannot capture out parameters.
	/// </summary>
	static PhotonPeer Join(int group, Vector3 tank, out int view)
	{
		var peer = new PhotonPeer();
		peer.Join(PhotonNetwork.room.name);
		// Announces the peer to every client with an UpdatePlayerList entry whose last element is
		// the given group.
		peer.Send("op", "rpc", "view", 1, "m", "UpdatePlayerList", "a", new ArrayList { peer.actor, 0, 0, group }, "t", (int)PhotonTargets.All);
		int id = view = peer.Tank(tank);
		// Waits until exactly one Unit carries the new view. The extra 0.1 s lets the tank settle
		// before the test reads it.
		Assert.True(Client.Until(() => Unit.list.Count(u => u.photonView.viewID == id) == 1));
		Engine.Run(0.1f);
		return peer;
	}

	/// <summary>
	/// First throws if no Unit has that view, so a missing tank fails here.
	/// </summary>
	static Unit Theirs(int view) { return Unit.list.First(u => u.photonView.viewID == view); }

	[Fact]
	public void TurretsAimLockOnAndFireAndTheMasterAppliesTheHits()
	{
		int view;
		TeamBattle();
		using (PhotonPeer peer = Join(2, new Vector3(0f, 0f, 140f), out view))
		{
			Unit mine = Mine, theirs = Theirs(view);
			// Waits until the peer's tank reaches 150 shields before anything fires, so the sums
			// below start from a known value.
			Assert.True(Client.Until(() => theirs.currentShields == 150f));
			Vector3 ahead = mine.transform.position + mine.transform.forward * 25f;
			peer.Move(view, ahead);
			Assert.True(Client.Until(() => (theirs.transform.position - ahead).magnitude < 0.1f));
			float health = theirs.currentHealth;
			TurningTurret turret = mine.GetComponentInChildren<TurningTurret>();
			Renderer laser = turret.GetComponentsInChildren<Renderer>(true).First();
			bool laserShown = false;
			// The |= keeps laserShown true once the laser has been enabled in any frame, even if
			// it turns off again. The && skips the RPC check until that has happened.
			Assert.True(Engine.RunUntil(() => (laserShown |= laser.enabled) && peer.Got("rpc", m => (string)m["m"] == "NetDamage" && (int)m["view"] == view), 8f), "hit");
			Vector3 toEnemy = (theirs.transform.position - turret.transform.position).normalized;
			// The enemy direction is flattened by zeroing y, so only the horizontal aim is
			// compared. Vector3.Angle normalises it again.
			Assert.True(Vector3.Angle(turret.transform.forward, new Vector3(toEnemy.x, 0f, toEnemy.z)) < 5f);

			// Each NetDamage argument list is read as shield damage, health damage and shooter
			// actor ID, as the checks below use them.
			ArrayList[] hits = peer.All("rpc", m => (string)m["m"] == "NetDamage" && (int)m["view"] == view).Select(m => (ArrayList)m["a"]).ToArray();
			Assert.Equal(PhotonNetwork.player.ID, (int)hits[0][2]);
			// These ranges are the split that the offline test shows for a 100-point piercing hit
			// (shields −31.5, health −20), applied to a hit of 103 to 154. That gives shields
			// 32.445 to 48.51 and health 20.6 to 30.8.
			Assert.InRange(System.Convert.ToSingle(hits[0][0]), 103f * 0.9f * 0.35f, 154f * 0.9f * 0.35f);
			Assert.InRange(System.Convert.ToSingle(hits[0][1]), 103f * 0.1f * 2f - 0.01f, 154f * 0.1f * 2f + 0.01f);
			// Compared to one decimal place, since every NetDamage hit so far must add up to
			// exactly the drop on this client.
			Assert.Equal(theirs.baseShields - hits.Sum(a => System.Convert.ToSingle(a[0])), theirs.currentShields, 1);
			Assert.Equal(health - hits.Sum(a => System.Convert.ToSingle(a[1])), theirs.currentHealth, 1);
			Assert.NotNull(theirs.GetComponent<SCT>());
			// The peer never fires itself, so any loss of shields here comes from the copy of its
			// tank that runs on this client.
			Assert.True(Client.Until(() => mine.currentShields < mine.baseShields), "their tank's copy fires back");
		}
	}

	/// <summary>
	/// A free-for-all: the peer joins group 1 like this client, yet both tanks are faction 3. The
	/// offline test shows that faction-3 units still damage each other.
	/// </summary>
	[Fact]
	public void InAFreeForAllTheTurretsFireOnEveryOtherTank()
	{
		int view;
		Client.SignIn();
		Assert.True(Client.Until(() => PhotonNetwork.connected));
		core.photon.CreateRoom("7", 4, 1, "Океан", 1, 5);
		Assert.True(Client.Until(() => core.photon.Player != null));
		using (PhotonPeer peer = Join(1, Mine.transform.position + Mine.transform.forward * 25f, out view))
		{
			Unit mine = Mine, theirs = Theirs(view);
			Assert.Equal(new[] { 3, 3 }, new[] { mine.faction, theirs.faction });
			Assert.True(Engine.RunUntil(() => peer.Got("rpc", m => (string)m["m"] == "NetDamage" && (int)m["view"] == view), 8f), "hit");
			Assert.True(Client.Until(() => mine.currentShields < mine.baseShields), "their tank's copy fires back");
		}
	}

	[Fact]
	public void AnotherTanksNamePlateFollowsItOnTheScreen()
	{
		int view;
		TeamBattle();
		using (PhotonPeer peer = Join(2, Mine.transform.position + Mine.transform.forward * 30f, out view))
		{
			Unit theirs = Theirs(view);
			// First throws if the other tank has no UIFollowTarget plate.
			Transform plate = Object.FindObjectsOfType(typeof(UIFollowTarget)).Cast<UIFollowTarget>().First(f => f.target == theirs.transform).transform;
			// Lets the plate settle before its starting position is taken.
			Engine.Run(0.1f);
			Vector3 before = plate.position;
			// Moves the enemy 10 units along the player's right. The plate must follow by more
			// than 50 on screen x.
			peer.Move(view, theirs.transform.position + Mine.transform.right * 10f);
			Assert.True(Client.Until(() => plate.position.x - before.x > 50f));
		}
	}

	[Fact]
	public void AKilledTankExplodesRespawnsAndTheScoreboardCounts()
	{
		int view;
		TeamBattle();
		using (PhotonPeer peer = Join(2, Vector3.zero, out view))
		{
			Unit mine = Mine;
			int oldView = mine.photonView.viewID;
			peer.Move(view, mine.transform.position + mine.transform.forward * 20f);
			// One health and no shields, so the first hit from the peer's tank copy destroys the
			// player.
			mine.mCurrentHealth = 1f;
			mine.mCurrentShields = 0f;
			// Unity's bool operator on a destroyed object gives false, so this waits for the
			// destruction.
			Assert.True(Client.Until(() => !mine), "destroyed");
			Assert.NotNull(GameObject.Find("Explosion(Clone)"));
			// A new Unit replaces the old one, with 1030 health.
			Assert.True(Client.Until(() => core.photon.Player != null && core.photon.Player.GetComponent<Unit>().currentHealth == 1030f));
			// The respawn lands within 0.5 of a Spawn-tagged object.
			Assert.Contains(GameObject.FindGameObjectsWithTag("Spawn"), s => (s.transform.position - core.photon.Player.transform.position).magnitude < 0.5f);
			// Given the pitched camera's rotation, it falls level onto the ground
			Engine.Run(0.2f);
			Assert.True(Vector3.Dot(core.photon.Player.transform.up, Vector3.up) > 0.999f && Mathf.Abs(core.photon.Player.transform.position.y) < 0.01f);

			// The scoreboard counts one death for this player in list 1 and one kill for the peer
			// in list 2.
			Assert.Equal("1", ngui.gui.GuiPlayerList1[0].Deaths);
			Assert.Equal("1", ngui.gui.GuiPlayerList2[0].Kills);
			// The peer must receive updated entries that carry the same counts: this player 0
			// kills and 1 death, the peer 1 kill and 0 deaths.
			peer.Wait("rpc", m => (string)m["m"] == "UpdatePlayerList" && ((ArrayList)m["a"]).Cast<int>().SequenceEqual(new[] { PhotonNetwork.player.ID, 0, 1, 4 }));
			peer.Wait("rpc", m => (string)m["m"] == "UpdatePlayerList" && ((ArrayList)m["a"]).Cast<int>().SequenceEqual(new[] { peer.actor, 1, 0, 4 }));
			// The old tank's view is destroyed on the network, not only in the scene.
			Assert.True(peer.Got("destroy", m => ((ArrayList)m["views"]).Contains(oldView)));
		}
	}

	[Fact]
	public void KillStreaksSoundAndTenKillsEndTheRoundWithItsBaks()
	{
		int view;
		TeamBattle();
		using (PhotonPeer peer = Join(2, new Vector3(0f, 0f, 140f), out view))
		{
			int me = PhotonNetwork.player.ID;
			var countdown = new System.Collections.Generic.List<string>();
			// Records every text the score panel shows, so the round-end countdown can be checked
			// line by line.
			ngui.gui.scorePanel.TextProperty.OnChange += () => countdown.Add(ngui.gui.scorePanel.Text);
			for (int kill = 1; kill <= 10; kill++)
			{
				// The same entry is sent on each pass, yet the shown kills must rise by one per
				// message.
				peer.Send("op", "rpc", "view", 1, "m", "UpdatePlayerList", "a", new ArrayList { me, 1, 0, 4 }, "t", (int)PhotonTargets.All);
				Assert.True(Client.Until(() => ngui.gui.GuiPlayerList1.Count == 1 && ngui.gui.GuiPlayerList1[0].Kills == kill.ToString()));
				// Only at the second kill is the Kill2 clip checked for playing.
				if (kill == 2) Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.clip != null && a.clip.name == "Kill2" && a.isPlaying);
			}
			Assert.True(ngui.gui.scorePanel.Visible);
			Assert.Equal("10", ngui.gui.scorePanel.Star);
			Assert.Equal("100", ngui.gui.scorePanel.Baks);
			// The garage test shows that a new player starts with 5000 gold (3000 spent leaves
			// 2000), so 5100 adds the round's 100.
			Assert.True(Client.Until(() => parameters.PLAYER_GOLD == 5100), "record saved");
			Assert.True(Client.Until(() => !ngui.gui.scorePanel.Visible));
			// The countdown must show exactly these five texts in this order, with no other text
			// in between.
			Assert.Equal(new[] { 5, 4, 3, 2, 1 }.Select(n => "Новый раунд через " + n), countdown);
			// The new round resets the kills.
			Assert.Equal("0", ngui.gui.GuiPlayerList1[0].Kills);
		}
	}

	[Fact]
	public void PlayerListsNameEachPlayerOfTheirGroup()
	{
		int view;
		TeamBattle();
		using (PhotonPeer peer = Join(2, new Vector3(0f, 0f, 140f), out view))
		{
			Transform list1 = GameObject.Find("Player List 1").transform, list2 = GameObject.Find("Player List 2").transform;
			Assert.Equal(1, list1.childCount);
			// This name is the first and last name from Client.Settings.
			Assert.Equal("Иван Броневой", list1.GetChild(0).GetComponent<UILabel>().text);
			Assert.Equal(1, list2.childCount);
			Assert.Equal("Пётр", list2.GetChild(0).GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void OwnTankGetsAimMarksOthersGetRedOrGreenNamePlates()
	{
		int enemyTank, mateTank;
		TeamBattle();
		Transform me = Mine.transform;
		Engine.Run(1f);
		// The enemy (group 2) stands 30 ahead and 8 to the left, and the teammate (group 1) 30
		// ahead and 8 to the right.
		using (PhotonPeer enemy = Join(2, me.position + me.forward * 30f - me.right * 8f, out enemyTank))
		using (PhotonPeer mate = Join(1, me.position + me.forward * 30f + me.right * 8f, out mateTank))
		{
			Transform ui = GameObject.Find("UI Root").transform;
			Assert.NotNull(ui.Find("aimBox"));
			Assert.NotNull(ui.Find("aimPlus"));
			HUDText[] plates = ui.GetComponentsInChildren<HUDText>();
			// Red plate for the enemy, labelled with its tank object's name; green plate for the
			// teammate.
			Assert.Contains(plates, p => p.GetComponent<UIFollowTarget>().target == Theirs(enemyTank).transform && p.color == Color.red && p.text == "Tank2(Clone)");
			Assert.Contains(plates, p => p.GetComponent<UIFollowTarget>().target == Theirs(mateTank).transform && p.color == Color.green);
		}
	}

	/// <summary>
	/// Only ever incremented, so each offline target gets a view ID unique across all tests in the
	/// run.
	/// </summary>
	static int views;

	/// <summary>Units placed in a scene as the kit places them, with the Core's photon that Unit reads; no room, so this client is the master.</summary>
	static void Offline(System.Action build, float run = 0.05f)
	{
		Engine.Reset();
		Engine.Prefab("Laser", go => go.AddComponent<MeshRenderer>());
		Engine.Loading(delegate
		{
			var coreGO = new GameObject("Core");
			coreGO.AddComponent<photon>();
			coreGO.AddComponent<core>();
			new GameObject("Stats").AddComponent<Stats>();
			build();
		});
		if (run > 0f) Engine.Run(run);
	}

	/// <summary>
	/// The box collider is 3 × 2 × 5 and centred one unit up, so it spans y from 0 to 2 above the
	/// position.
	/// </summary>
	static Unit Target(Vector3 at, int faction, int shields = 100, bool concrete = false)
	{
		var go = new GameObject("Target " + faction);
		go.transform.position = at;
		go.AddComponent<PhotonView>().viewID = ++views;
		var body = go.AddComponent<BoxCollider>();
		body.center = Vector3.up;
		body.size = new Vector3(3f, 2f, 5f);
		var unit = go.AddComponent<Unit>();
		unit.faction = faction;
		unit.baseShields = shields;
		unit.madeFromConcrete = concrete;
		return unit;
	}

	[Fact]
	public void DamageDependsOnTypeShieldsConcreteAndFaction()
	{
		// The traced numbers for 100 damage are as follows. Electric takes all 100 shields and
		// 17.5 health. Piercing takes 31.5 shields and 20 health. Explosive takes 35 shields and
		// no health. Against no shields, explosive takes 100 health. Concrete doubles that to 200,
		// while electric plus piercing take 35 together.
		Unit source = null, mate = null, other3 = null, electric = null, piercing = null, explosive = null, bare = null, concrete = null, loner3 = null;
		Offline(delegate
		{
			source = Target(new Vector3(0, 0, -50), 1);
			mate = Target(Vector3.zero, 1);
			electric = Target(new Vector3(10, 0, 0), 2);
			piercing = Target(new Vector3(20, 0, 0), 2);
			explosive = Target(new Vector3(30, 0, 0), 2);
			bare = Target(new Vector3(40, 0, 0), 2, 0);
			concrete = Target(new Vector3(50, 0, 0), 2, 0, true);
			other3 = Target(new Vector3(60, 0, 0), 3);
			loner3 = Target(new Vector3(70, 0, 0), 3);
		});
		// The Electric hit on full shields returns 1.
		Assert.Equal(1f, electric.ApplyDamage(source, 100f, Ammunition.DamageType.Electric));
		Assert.Equal(new[] { 0f, 982.5f }, new[] { electric.currentShields, electric.currentHealth });
		piercing.ApplyDamage(source, 100f, Ammunition.DamageType.Piercing);
		Assert.Equal(new[] { 68.5f, 980f }, new[] { piercing.currentShields, piercing.currentHealth });
		explosive.ApplyDamage(source, 100f, Ammunition.DamageType.Explosive);
		Assert.Equal(new[] { 65f, 1000f }, new[] { explosive.currentShields, explosive.currentHealth });
		bare.ApplyDamage(source, 100f, Ammunition.DamageType.Explosive);
		Assert.Equal(900f, bare.currentHealth);
		concrete.ApplyDamage(source, 100f, Ammunition.DamageType.Explosive);
		Assert.Equal(800f, concrete.currentHealth);
		concrete.ApplyDamage(source, 100f, Ammunition.DamageType.Electric);
		concrete.ApplyDamage(source, 100f, Ammunition.DamageType.Piercing);
		Assert.Equal(765f, concrete.currentHealth);

		// Hits from the same faction, from oneself or from a null source return 0 and leave health
		// at 1000.
		Assert.Equal(0f, mate.ApplyDamage(source, 100f, Ammunition.DamageType.Explosive));
		Assert.Equal(0f, source.ApplyDamage(source, 100f, Ammunition.DamageType.Explosive));
		Assert.Equal(0f, mate.ApplyDamage(null, 100f, Ammunition.DamageType.Explosive));
		Assert.Equal(new[] { 1000f, 1000f }, new[] { mate.currentHealth, source.currentHealth });
		// Faction 3 against faction 3 still loses the explosive 35 shields.
		other3.ApplyDamage(loner3, 100f, Ammunition.DamageType.Explosive);
		Assert.Equal(65f, other3.currentShields);
		Assert.NotNull(piercing.GetComponent<SCT>());
	}

	[Fact]
	public void AForcewaveHitsEachRootInItsRadiusOnce()
	{
		Unit source = null, near = null, far = null;
		Offline(delegate
		{
			source = Target(new Vector3(0, 0, -50), 1);
			near = Target(Vector3.zero, 2, 0);
			// The child collider gives near two colliders under one root. It still loses only 100
			// health, so the wave counts each root once.
			new GameObject("Track") { transform = { parent = near.transform } }.AddComponent<BoxCollider>();
			// At 30 away, far is outside the 10-unit radius and stays at 1000.
			far = Target(new Vector3(30, 0, 0), 2, 0);
		});
		var blast = new GameObject("Blast");
		blast.transform.position = near.top;
		blast.AddComponent<Detonator>();
		var wave = blast.AddComponent<DetonatorForcewave>();
		wave.explosionRadius = 10f;
		wave.explosionDamage = 100f;
		wave.source = source;
		Engine.Run(0.1f);
		Assert.Equal(900f, near.currentHealth);
		Assert.Equal(1000f, far.currentHealth);
		Assert.Null(near.GetComponent<DelayedExplosion>());
	}

	[Fact]
	public void LockOnRechargeAndTheNextAmmunitionWhenOneRunsOut()
	{
		TurningTurret turret = null;
		Offline(delegate
		{
			Target(new Vector3(14, 0, 14), 2, 0);
			Unit shooter = Target(Vector3.zero, 1);
			var head = new GameObject("Turret");
			head.transform.parent = shooter.transform;
			head.transform.localPosition = new Vector3(0, 1f, 0);
			turret = head.AddComponent<TurningTurret>();
			turret.gunBarrel = turret.firingPoint = new GameObject("Muzzle") { transform = { parent = head.transform, localPosition = new Vector3(0, 0, 3f) } }.transform;
			turret.laserPrefab = (GameObject)Resources.Load("Laser");
			head.AddComponent<AimAtEnemy>();
			var shells = new GameObject("Shells") { transform = { parent = head.transform } }.AddComponent<Ammunition>();
			shells.amount = 2;
			shells.rechargeTime = 0.2f;
			new GameObject("Bullets") { transform = { parent = head.transform } }.AddComponent<Ammunition>().rechargeTime = 1f;
		}, -1f);
		float start = Time.time;
		var shots = new System.Collections.Generic.List<Vector2>();
		float last = 0f, onEnemy = -1f;
		Engine.RunUntil(() =>
		{
			if (onEnemy < 0f && turret.lockedOnEnemy) onEnemy = Time.time - start;
			// A shot shows as the recharge cooldown jumping by more than 0.05 above the last
			// frame's value. Its time and the new cooldown are recorded.
			if (turret.rechargeCooldown > last + 0.05f) shots.Add(new Vector2(Time.time - start, turret.rechargeCooldown));
			last = turret.rechargeCooldown;
			return shots.Count == 4;
		}, 5f);
		// Once the laser is on the enemy the turret locks on after its delay; each shot waits for the recharge of
		// the ammunition that fired it: two shells, then the bullets that never run out.
		Assert.Equal(4, shots.Count);
		// The first shot after the lock comes 0.45 to 0.8 s after it.
		Assert.InRange(shots.First(shot => shot.x > onEnemy).x - onEnemy, 0.45f, 0.8f);
		Assert.Equal(new[] { 0.2f, 0.2f, 1f, 1f }, shots.Select(shot => Mathf.Round(shot.y * 10f) / 10f));
		// Each gap is at least the cooldown that the previous shot started, plus at most 0.35 s of
		// slack.
		for (int i = 1; i < 4; i++) Assert.InRange(shots[i].x - shots[i - 1].x, shots[i - 1].y, shots[i - 1].y + 0.35f);
		Assert.Equal("Bullets", turret.activeAmmo.name);
		// Bullets were never given an amount and stay at −1 after firing.
		Assert.Equal(-1, turret.activeAmmo.amount);
	}

	/// <summary>
	/// No gunBarrel is set, only the firing point.
	/// </summary>
	[Fact]
	public void ATurretWithoutAGunBarrelAimsAndFiresWithItsOwnTransform()
	{
		TurningTurret turret = null;
		Unit enemy = null;
		Offline(delegate
		{
			enemy = Target(new Vector3(0, 0, 14), 2, 0);
			var head = new GameObject("Turret");
			head.transform.parent = Target(Vector3.zero, 1).transform;
			head.transform.localPosition = new Vector3(0, 1f, 0);
			turret = head.AddComponent<TurningTurret>();
			turret.firingPoint = new GameObject("Muzzle") { transform = { parent = head.transform, localPosition = new Vector3(0, 0, 3f) } }.transform;
			new GameObject("Shells") { transform = { parent = head.transform } }.AddComponent<Ammunition>();
		});
		// The aim point is set by hand, one unit above the enemy's base.
		turret.targetPos = enemy.transform.position + Vector3.up;
		Assert.True(Engine.RunUntil(() => turret.readyToFire, 2f));
		Assert.True(turret.Fire());
		// The enemy has no shields, so a single shot takes 50 to 100 health.
		Assert.InRange(enemy.currentHealth, 900f, 950f);
	}
}
