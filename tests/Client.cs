using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A game client started as the example starts it, against one game server stand-in on a loopback port.</summary>
public static class Client
{
	static GameServer server;
	public static PhotonServer photonServer;
	static int players;
	public static readonly List<string> log = new List<string>();

	static Client()
	{
		server = new GameServer(0);
		server.Start();
		photonServer = new PhotonServer(0);
		photonServer.Start();
		Debug.output = TextWriter.Null;
		Debug.Logged += line => { lock (log) log.Add(line); };
	}

	public static Dictionary<string, string> Settings(string uid)
	{
		return new Dictionary<string, string>
		{
			{ "uid", uid }, { "auth_key", "key" + uid }, { "server_url", "http://127.0.0.1:" + server.Port + "/server/server.php" },
			{ "language", "ru" }, { "network", "vk" }, { "fullscreen", "0" }, { "prefs", "prefs-" + uid + ".txt" }, { "photon", "127.0.0.1:" + photonServer.Port },
			{ "first_name", "Иван" }, { "last_name", "Броневой" }, { "photo", "" }, { "friends", uid }
		};
	}

	public static string NewUid()
	{
		return (30000000 + Environment.TickCount % 1000000 * 10 + ++players).ToString();
	}

	/// <summary>Starts the client as a new program would: the game's statics as they are at a start.</summary>
	public static void Start(string uid)
	{
		lock (log) log.Clear();
		parameters.PLAYER_FIRSTGAME = false;
		parameters.PLAYER_LOGINS = -1;
		SelectTank.currentProfile = SelectTank.mCurrentProfile = 0;
		Game.Start(Settings(uid));
	}

	/// <summary>Starts the client for that player and runs until the menu shows.</summary>
	public static string SignIn(string uid = null)
	{
		uid = uid ?? NewUid();
		Start(uid);
		Assert.True(Until(() => ngui.gui != null && !ngui.gui.loadPanel.Visible && core.network.users.player != null), "signed in");
		return uid;
	}

	public static bool Until(Func<bool> condition)
	{
		return Engine.RunUntil(condition, 8f);
	}

	public static bool Logged(string text)
	{
		lock (log) return log.Exists(l => l.Contains(text));
	}

	/// <summary>Does what a button does, then runs until the error panel shows the server's answer.</summary>
	public static string Message(Action click)
	{
		ngui.gui.errorPanel.Visible = false;
		click();
		Assert.True(Until(() => ngui.gui.errorPanel.Visible), "message shown");
		return ngui.gui.errorPanel.Error;
	}

	/// <summary>A touch on the background ("Fon") at (300, 200) that drags 100 pixels right and is held for the seconds given;
	/// the caller releases it.</summary>
	public static GameObject Drag(float seconds)
	{
		GameObject fon = GameObject.Find("Fon");
		Input.mousePosition = new Vector3(300f, 200f, 0f);
		fon.SendMessage("OnPress", true);
		Engine.Run(0.05f);
		Input.mousePosition = new Vector3(400f, 200f, 0f);
		Engine.Run(seconds);
		return fon;
	}

	/// <summary>After a purchase or upgrade: runs until its refresh of the player, garage and shop is over.</summary>
	public static void Refreshed()
	{
		Assert.True(Until(() => ngui.gui.consolePanel.Text.EndsWith(">> {\"id\":[\"0\",\"1\",\"2\",\"3\"]}\n")), "refreshed");
		Engine.Run(0.1f);
	}
}
