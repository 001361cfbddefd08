/*
 * Battle tests that drive the game end to end. Each test signs in through Client, steps the engine
 * with Engine.Run and waits on conditions with Client.Until. Many tests use a PhotonPeer as a
 * second player in the same room, both to send messages and to await the ones the client sends.
 * Keys go through the stub Input, and the tests check game state, the ngui panel texts and what
 * the peer receives.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Read anew on each use, so after re-entering battle it gives the new tank.
	/// </summary>
	static Unit Mine { get { return core.photon.Player.GetComponent<Unit>(); } }

	/// <summary>Signs in, waits for Photon, presses InBattle and waits for the own tank.</summary>
	static void EnterBattle()
	{
		Client.SignIn();
		Assert.True(Client.Until(() => PhotonNetwork.connected && PhotonNetwork.GetRoomList() != null));
		Engine.Run(0.2f);
		ngui.gui.buttonPanel.InBattle();
		Assert.True(Client.Until(() => core.photon.Player != null), "tank spawned");
		Engine.Run(0.1f);
	}

	static string RoomName(int gameType, int map)
	{
		// The fields are split by '_': a fixed prefix, a fresh uid, the listed name, the game
		// type, the map name, the level index and a trailing 5. For example, RoomName(1, 2) gives
		// dfger_<uid>_7_1_Океан_2_5, which is listed as "7" and loads level 2.
		return "dfger_" + Client.NewUid() + "_7_" + gameType + "_Океан_" + map + "_5";
	}

	[Fact]
	public void EnterABattleAndSeeTheOtherPlayer()
	{
		EnterBattle();
		// The room the client chose must follow the same layout. Field 5 must equal the loaded
		// level, and field 3 being "2" selects which label TopLabelGame must show.
		string[] name = PhotonNetwork.room.name.Split('_');
		Assert.Equal("dfger", name[0]);
		Assert.Equal("Океан", name[4]);
		Assert.Equal(name[5], Application.loadedLevel.ToString());
		Assert.Equal(10, PhotonNetwork.room.maxPlayers);
		Assert.Equal(name[3] == "2" ? "Командный бой насмерть! До 10 убийств." : "Бой насмерть! До 10 убийств.", ngui.gui.TopLabelGame);

		Unit mine = Mine;
		Assert.Contains(GameObject.FindGameObjectsWithTag("Spawn"), s => (s.transform.position - mine.transform.position).magnitude < 0.5f);
		Assert.Equal(1030, mine.baseHealth);
		Assert.Equal(103, mine.baseShields);
		Assert.Equal(new[] { "1030", "103" }, new[] { ngui.gui.gamePanel.HP, ngui.gui.gamePanel.Guard });
		Assert.Equal(10.3f, mine.GetComponent<UnrialTankMovement>().maxSpeed);
		Ammunition ammo = mine.GetComponentInChildren<Ammunition>();
		Assert.Equal(new[] { 154f, 103f, 1.94f }, new[] { ammo.maxDamage, ammo.minDamage, ammo.rechargeTime });

		// A second player joins the room and must see the client's Tank1 instantiated, followed by
		// a SetParam call whose first argument is the base health.
		using (var peer = new PhotonPeer())
		{
			peer.Join(PhotonNetwork.room.name);
			Assert.Equal("Tank1", peer.Wait("inst")["prefab"]);
			Assert.Equal("1030", ((ArrayList)peer.Wait("rpc", m => (string)m["m"] == "SetParam")["a"])[0]);

			// The peer's own tank, with 1300 health, must appear as a second Unit owned by the
			// peer's actor and must follow the peer's moves.
			int view = peer.Tank(new Vector3(5f, 0f, 5f));
			Assert.True(Client.Until(() => Unit.list.Count == 2 && Unit.list.Any(u => u.baseHealth == 1300)));
			Unit theirs = Unit.list.First(u => u != mine);
			Assert.Equal(peer.actor, theirs.photonView.owner.ID);
			peer.Move(view, new Vector3(8f, 0f, 5f));
			Assert.True(Client.Until(() => theirs.transform.position.x == 8f));

			// Half a second of W must move the tank more than one unit, and the peer must receive
			// a sync for our view within 0.5 of where the tank ended.
			Vector3 before = mine.transform.position;
			Input.Press(KeyCode.W);
			Engine.Run(0.5f);
			Input.Release(KeyCode.W);
			Vector3 after = mine.transform.position;
			Assert.True((after - before).magnitude > 1f);
			peer.Wait("sync", m => (int)m["view"] == mine.photonView.viewID && (after - V(m["p"])).magnitude < 0.5f);
		}
	}

	static Vector3 V(object o)
	{
		var a = (ArrayList)o;
		return new Vector3(System.Convert.ToSingle(a[0]), System.Convert.ToSingle(a[1]), System.Convert.ToSingle(a[2]));
	}

	[Fact]
	public void TheLobbyListsRoomsAndInBattleJoinsOne()
	{
		using (var peer = new PhotonPeer())
		{
			// The peer's room exists before sign-in, so the lobby lists it with one player, and
			// InBattle joins it instead of making a new one. Level 2 comes from the level field in
			// the room name.
			string room = RoomName(1, 2);
			peer.Send("op", "create", "room", room, "max", 10, "name", "Пётр");
			peer.Wait("joined");
			Client.SignIn();
			Assert.True(Client.Until(() => ngui.gui.RoomList.Count == 1 && ngui.gui.Online == "В сети: 1"));
			Assert.Equal("7", ngui.gui.RoomList[0].Name);
			Assert.Equal("1/10", ngui.gui.RoomList[0].Players);
			Assert.Equal(room, ngui.gui.RoomList[0].Conect);

			ngui.gui.buttonPanel.InBattle();
			Assert.True(Client.Until(() => core.photon.Player != null));
			Assert.Equal(room, PhotonNetwork.room.name);
			Assert.Equal(2, Application.loadedLevel);
			peer.Wait("join");
		}
	}

	[Fact]
	public void KeysDriveTheTankTheCameraFollowsAndTabPauses()
	{
		EnterBattle();
		Transform tank = Mine.transform;
		Assert.Same(tank, FollowCamera.target);
		float z = tank.position.z;
		Hold(KeyCode.W, 1f);
		Assert.True(tank.position.z > z + 3f);
		Engine.Run(0.7f);
		z = tank.position.z;
		Hold(KeyCode.DownArrow, 1f);
		Assert.True(tank.position.z < z - 3f);
		Engine.Run(0.7f);
		// Mathf.DeltaAngle keeps the yaw change within -180..180, so a turn across 0/360 still
		// compares correctly. D and then LeftArrow, held for equal times, must turn the tank out
		// and back.
		float yaw = tank.eulerAngles.y;
		Hold(KeyCode.D, 0.4f);
		Assert.InRange(Mathf.DeltaAngle(yaw, tank.eulerAngles.y), 20f, 60f);
		Hold(KeyCode.LeftArrow, 0.4f);
		Assert.InRange(Mathf.DeltaAngle(yaw, tank.eulerAngles.y), -5f, 5f);
		Transform camera = GameObject.Find("Camera Rig").transform;
		Engine.Run(1f);
		Assert.True((camera.position - tank.position).magnitude < 40f);

		// A touch drag on the background turns the camera: GameControl hands it on
		float turn = camera.eulerAngles.y;
		Client.Drag(0.3f).SendMessage("OnPress", false);
		// mousePosition is a static field, so it is reset here for later frames and tests.
		Input.mousePosition = Vector3.zero;
		Assert.InRange(Mathf.DeltaAngle(turn, camera.eulerAngles.y), 5f, 60f);

		// Tab must swap the game panel for the button panel, and Escape must then swap them back
		// without quitting; the stub's Quit only logs, which the test checks.
		Press(KeyCode.Tab);
		Assert.True(ngui.gui.buttonPanel.Visible);
		Assert.False(ngui.gui.gamePanel.Visible);
		Press(KeyCode.Escape);
		Assert.False(Client.Logged("Application.Quit"));
		Assert.False(ngui.gui.buttonPanel.Visible);
		Assert.True(ngui.gui.gamePanel.Visible);
	}

	/// <summary>
	/// The key is released before a short trailing run, so scripts get frames that see it up before
	/// the next step.
	/// </summary>
	static void Hold(KeyCode key, float seconds)
	{
		Input.Press(key);
		Engine.Run(seconds);
		Input.Release(key);
		Engine.Run(0.05f);
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		Engine.Run(0f);
		Input.Release(key);
		Engine.Run(0.05f);
	}

	[Fact]
	public void TeamGameBalancesGroupsAndDeathmatchPutsAllInFactionThree()
	{
		using (var peer = new PhotonPeer())
		{
			// The peer makes a team room (type 2) and keeps its actor number, so the
			// UpdatePlayerList call can name it.
			string room = RoomName(2, 1);
			peer.Send("op", "create", "room", room, "max", 10, "name", "Пётр");
			peer.actor = (int)peer.Wait("joined")["actor"];
			Client.SignIn();
			Assert.True(Client.Until(() => ngui.gui.RoomList.Count == 1));
			ngui.gui.buttonPanel.InBattle();
			int me = (int)peer.Wait("join")["actor"];
			// The peer's client tells the newcomer its group, then (re)spawns its tank.
			peer.Send("op", "rpc", "view", 1, "m", "UpdatePlayerList", "a", new ArrayList { peer.actor, 0, 0, 1 }, "to", me);
			int view = peer.Tank(new Vector3(5f, 0f, 5f));
			Assert.True(Client.Until(() => core.photon.Player != null));
			Engine.Run(0.1f);
			// With the peer in group 1, the newcomer must take group 2, show one player in each
			// list, and announce [me, 0, 0, 2] to the room.
			Assert.Equal(2, core.photon.myGroup);
			Assert.Equal(2, Mine.faction);
			Assert.Equal(1, Unit.list.First(u => u.photonView.viewID == view).faction);
			Assert.Equal(1, ngui.gui.GuiPlayerList1.Count);
			Assert.Equal(1, ngui.gui.GuiPlayerList2.Count);
			peer.Wait("rpc", m => (string)m["m"] == "UpdatePlayerList" && ((ArrayList)m["a"]).Cast<int>().SequenceEqual(new[] { me, 0, 0, 2 }));
		}

		Client.SignIn();
		Assert.True(Client.Until(() => PhotonNetwork.connected));
		// A room the client creates alone must put its tank in faction 3.
		core.photon.CreateRoom("9", 4, 1, "Океан", 1, 5);
		Assert.True(Client.Until(() => core.photon.Player != null));
		Engine.Run(0.1f);
		Assert.Equal(3, Mine.faction);
	}

	[Fact]
	public void ConsumableKeysUseOneThroughTheServerAndPickUpsGiveTheirEffect()
	{
		EnterBattle();
		using (var peer = new PhotonPeer())
		{
			peer.Join(PhotonNetwork.room.name);
			Unit mine = Mine;
			// Health is lowered directly so that there is room to heal. Key 1 must restore the
			// full 1030, drop the shown count to "0" and send SetHP.
			mine.mCurrentHealth = 400f;
			Press(KeyCode.Alpha1);
			Assert.True(Client.Until(() => mine.useHp));
			Assert.Equal(1030f, mine.currentHealth);
			Assert.Equal("0", ngui.gui.rashod.Hp);
			peer.Wait("rpc", m => (string)m["m"] == "SetHP");

			mine.mCurrentHealth = 400f;
			// With none left, a second use must log NoArtifakt and leave health unchanged.
			Press(KeyCode.Alpha1);
			Assert.True(Client.Until(() => Client.Logged("NoArtifakt")));
			Assert.Equal(400f, mine.currentHealth);

			// Keys 2 to 4 use guard, damage and speed, which must give full shields, a turret
			// damage of 100 and 5 more top speed.
			mine.mCurrentShields = 0f;
			Press(KeyCode.Alpha2);
			Assert.True(Client.Until(() => mine.useGuard && mine.currentShields == 103f));
			Press(KeyCode.Alpha3);
			Assert.True(Client.Until(() => mine.GetComponentInChildren<TurningTurret>().useDamage == 100f));
			Press(KeyCode.Alpha4);
			Assert.True(Client.Until(() => mine.GetComponent<UnrialTankMovement>().maxSpeed == 10.3f + 5f));
			Assert.Equal(new[] { "0", "0", "0" }, new[] { ngui.gui.rashod.Guard, ngui.gui.rashod.Expl, ngui.gui.rashod.Speed });
		}

		// Pickups must appear only at RasxodSpawn points, and after 3 s their number must lie
		// between 1 and maxRashod.
		Assert.True(Client.Until(() => GameObject.FindGameObjectsWithTag("RasxodGO").Length >= 3));
		Vector3[] spawns = GameObject.FindGameObjectsWithTag("RasxodSpawn").Select(s => s.transform.position).ToArray();
		Assert.All(GameObject.FindGameObjectsWithTag("RasxodGO"), p => Assert.Contains(p.transform.position, spawns));
		Engine.Run(3f);
		Assert.InRange(GameObject.FindGameObjectsWithTag("RasxodGO").Length, 1, core.photon.maxRashod);

		Unit tank = Mine;
		tank.mCurrentHealth = 10f;
		tank.mCurrentShields = 0f;
		GameObject pickup = GameObject.FindGameObjectsWithTag("RasxodGO").First();
		RasxodComponent.typeRasxod type = pickup.GetComponent<RasxodComponent>().currnetEnum;
		// Moving the tank onto a pickup must remove it; only hp and guard pickups have their
		// effect checked.
		tank.transform.position = pickup.transform.position;
		Assert.True(Client.Until(() => !pickup));
		Engine.Run(0.1f);
		if (type == RasxodComponent.typeRasxod.hp) Assert.Equal(1030f, tank.currentHealth);
		if (type == RasxodComponent.typeRasxod.guard) Assert.Equal(103f, tank.currentShields);
	}

	[Fact]
	public void LeavingReturnsToTheGarageAndTheOthersSeeThePlayerGo()
	{
		EnterBattle();
		using (var peer = new PhotonPeer())
		{
			peer.Join(PhotonNetwork.room.name);
			int me = PhotonNetwork.player.ID, tank = Mine.photonView.viewID;
			// Going to the menu must unload to level 0 with no room. The peer must then see our
			// actor leave and our tank's view destroyed.
			ngui.gui.buttonPanel.InMenu();
			Assert.True(Client.Until(() => Application.loadedLevel == 0 && PhotonNetwork.room == null), "left");
			Engine.Run(0.1f);
			Assert.True(ngui.gui.buttonPanel.Visible && ngui.gui.buttonPanel.MenuVisible);
			Assert.False(ngui.gui.loadPanel.Visible);
			peer.Wait("leave", m => (int)m["actor"] == me);
			Assert.True(peer.Got("destroy", m => ((ArrayList)m["views"]).Contains(tank)));
		}

		ngui.gui.buttonPanel.InBattle();
		Assert.True(Client.Until(() => core.photon.Player != null));
		// A dropped connection must return the client to level 0 behind the load panel, after
		// which it must sign in again with no further input.
		PhotonNetwork.Disconnect();
		Assert.True(Client.Until(() => Application.loadedLevel == 0 && ngui.gui.loadPanel.Visible));
		Assert.True(Client.Until(() => !ngui.gui.loadPanel.Visible && PhotonNetwork.connected), "signed in again");
	}

	[Fact]
	public void AntiCheatKicksFrozenValuesAndTooFastClocks()
	{
		var value = new IntMd5();
		value.Set(7);
		Assert.Equal(7, value.Get());

		EnterBattle();
		using (var peer = new PhotonPeer())
		{
			peer.Join(PhotonNetwork.room.name);
			int view = peer.Tank(new Vector3(5f, 0f, 5f));
			// 4.5 s of normal play must cause no anti-cheat error and no kick.
			Engine.Run(4.5f);
			Assert.False(Client.Logged("ash error"));
			Assert.False(peer.Got("rpc", m => (string)m["m"] == "ASH_Kick"));

			// Six Anti calls sent 0.3 s apart must make the client send ASH_Kick to the peer.
			for (int i = 0; i < 6; i++)
			{
				peer.Send("op", "rpc", "view", view, "m", "Anti", "a", new ArrayList(), "t", (int)PhotonTargets.All);
				Engine.Run(0.3f);
			}
			peer.Wait("rpc", m => (string)m["m"] == "ASH_Kick" && (int)m["to"] == peer.actor);

			// When the client itself receives ASH_Kick, it must drop to level 0 and log the speed
			// hack.
			peer.Send("op", "rpc", "view", view, "m", "ASH_Kick", "a", new ArrayList(), "to", PhotonNetwork.player.ID);
			Assert.True(Client.Until(() => PhotonNetwork.room == null && Application.loadedLevel == 0));
			Assert.True(Client.Logged("SpeedHack detected!"));
		}

		EnterBattle();
		// This writes the private field directly instead of going through Set. Get still returns
		// 99, but the freeze must already be logged and the room left.
		typeof(IntMd5).GetField("value", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(value, 99);
		Assert.Equal(99, value.Get());
		Assert.True(Client.Logged("Value Freeze detected!"));
		Assert.True(Client.Until(() => PhotonNetwork.room == null));
	}
}
