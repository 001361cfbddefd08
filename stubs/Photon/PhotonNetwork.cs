// Stands in for Photon PUN's client: PhotonNetwork talks to the Photon server stand-in (stubs/PhotonServer) over
// TCP, one JSON message a line (the game's own network_serializer); its callbacks reach every object by message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Not connected, the client plays alone: it is the master client and instantiates and calls RPCs here only.
/// Connected, the lobby lists rooms; in a room, instantiations and RPCs go through the server to the others.
/// </summary>
public static class PhotonNetwork
{
	/// <summary>host:port of the Photon server; the host sets it from its settings (PUN reads its server settings).</summary>
	public static string serverAddress = "127.0.0.1:5055";

	public static PhotonPlayer player { get; private set; } = new PhotonPlayer { ID = 1, name = "" };
	internal static PhotonPlayer masterClient = player;
	internal static List<PhotonPlayer> players = new List<PhotonPlayer> { player };
	static RoomInfo[] roomList = new RoomInfo[0];
	static bool roomListArrived;
	static int lastViewID;
	static double timeOffset;
	static TcpClient socket;
	static int generation;
	static StreamWriter writer;
	static readonly Queue<Hashtable> incoming = new Queue<Hashtable>();
	static readonly network_serializer serializer = new network_serializer();

	public static string playerName
	{
		get { return player.name; }
		set
		{
			player.name = value;
			if (room != null) Send(new Hashtable { { "op", "name" }, { "name", value } });
		}
	}
	/// <summary>Out of a room (offline, or in the lobby while a kit scene plays) this client plays alone and is its own master.</summary>
	public static bool isMasterClient { get { return room == null || masterClient == player; } }
	public static Room room { get; private set; }
	public static bool connected { get; private set; }
	public static PeerState connectionStateDetailed { get; private set; }
	public static double time { get { return Time.realtimeSinceStartup + timeOffset; } }
	public static bool isMessageQueueRunning = true;

	public static void ConnectUsingSettings(string gameVersion)
	{
		if (connectionStateDetailed == PeerState.Connecting || connected) return;
		connectionStateDetailed = PeerState.Connecting;
		if (!GameObject.Find("PhotonMono"))
		{
			var handler = new GameObject("PhotonMono");
			handler.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(handler);
		}
		string[] address = serverAddress.Split(':');
		int mine = generation;
		Action<Hashtable> arrive = m => { lock (incoming) if (mine == generation) incoming.Enqueue(m); };
		new Thread(delegate()
		{
			var s = new TcpClient();
			try
			{
				s.Connect(address[0], int.Parse(address[1]));
				socket = s;
				writer = new StreamWriter(s.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
				arrive(new Hashtable { { "ev", "connected" } });
				var reader = new StreamReader(s.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null) arrive((Hashtable)serializer.Unserialize(line));
				arrive(new Hashtable { { "ev", "lost" } });
			}
			catch (Exception)
			{
				arrive(new Hashtable { { "ev", s.Connected || socket == s ? "lost" : "failed" } });
			}
		}) { IsBackground = true }.Start();
	}

	/// <summary>When the player shuts down (its PhotonHandler goes): the connection closes and nothing of it is left.</summary>
	internal static void Shutdown()
	{
		lock (incoming)
		{
			generation++;
			incoming.Clear();
		}
		if (socket != null) socket.Close();
		socket = null;
		writer = null;
		connected = roomListArrived = false;
		roomList = new RoomInfo[0];
		player.ID = 1;
		Alone();
		isMessageQueueRunning = true;
		connectionStateDetailed = PeerState.Uninitialized;
	}

	/// <summary>Closes the connection, as a lost connection does (tests and the host use it).</summary>
	public static void Disconnect()
	{
		if (socket != null) socket.Close();
	}

	static void Send(Hashtable message)
	{
		if (writer == null) return;
		try
		{
			lock (writer) writer.WriteLine(serializer.Serialize(message));
		}
		catch (Exception) { }
	}

	public static RoomInfo[] GetRoomList() { return roomList; }

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!connected) { Debug.LogError("CreateRoom failed: not connected to Photon."); return; }
		connectionStateDetailed = PeerState.Joining;
		Send(new Hashtable { { "op", "create" }, { "room", roomName }, { "max", maxPlayers }, { "name", playerName } });
	}

	public static void JoinRoom(string roomName)
	{
		if (!connected) { Debug.LogError("JoinRoom failed: not connected to Photon."); return; }
		connectionStateDetailed = PeerState.Joining;
		Send(new Hashtable { { "op", "join" }, { "room", roomName }, { "name", playerName } });
	}

	public static void LeaveRoom()
	{
		if (room == null) return;
		connectionStateDetailed = PeerState.Leaving;
		Send(new Hashtable { { "op", "leave" } });
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Spawn(prefabName, position, rotation, player.ID, null, true);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return isMasterClient ? Spawn(prefabName, position, rotation, 0, null, true) : null;
	}

	/// <summary>
	/// The prefab's views get their ids and owner before the copy is made, so the copy's Awake and OnEnable see them.
	/// </summary>
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId, ArrayList ids, bool send)
	{
		GameObject prefab = (GameObject)Resources.Load(prefabName);
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		ids = ids ?? new ArrayList(views.Select(v => (object)(player.ID * 100000 + ++lastViewID)).ToArray());
		for (int i = 0; i < views.Length; i++)
		{
			views[i].viewID = Convert.ToInt32(ids[i]);
			views[i].ownerId = ownerId;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in views) v.viewID = v.ownerId = 0;
		if (send && room != null)
			Send(new Hashtable { { "op", "inst" }, { "prefab", prefabName }, { "p", V(position) }, { "r", Q(rotation) }, { "owner", ownerId }, { "views", ids } });
		return go;
	}

	public static void Destroy(GameObject go)
	{
		if (room != null)
			Send(new Hashtable { { "op", "destroy" }, { "views", new ArrayList(go.GetComponentsInChildren<PhotonView>(true).Select(v => (object)v.viewID).ToArray()) } });
		UnityEngine.Object.Destroy(go);
	}

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.MasterClient && isMasterClient)
			view.ExecuteRpc(methodName, player, parameters);
		if (room != null && !(target == PhotonTargets.MasterClient && isMasterClient))
			Send(Call(view, methodName, parameters, "t", (int)target));
	}

	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer == player) view.ExecuteRpc(methodName, player, parameters);
		else if (room != null) Send(Call(view, methodName, parameters, "to", targetPlayer.ID));
	}

	static Hashtable Call(PhotonView view, string methodName, object[] parameters, string key, int value)
	{
		var args = new ArrayList(parameters.Select(a => a is PhotonPlayer ? ((PhotonPlayer)a).ID : a is Enum ? Convert.ToInt32(a) : a).ToArray());
		return new Hashtable { { "op", "rpc" }, { "view", view.viewID }, { "m", methodName }, { "a", args }, { key, value } };
	}

	/// <summary>Drops this player's buffered RPCs on the server.</summary>
	public static void RemoveRPCs() { Send(new Hashtable { { "op", "removerpcs" } }); }

	/// <summary>Drops all this player's buffered RPCs and instantiations on the server.</summary>
	public static void RemoveAllBufferedMessages() { Send(new Hashtable { { "op", "removeall" } }); }

	static ArrayList V(Vector3 v) { return new ArrayList { (double)v.x, (double)v.y, (double)v.z }; }
	static ArrayList Q(Quaternion q) { return new ArrayList { (double)q.x, (double)q.y, (double)q.z, (double)q.w }; }
	static float F(object o) { return Convert.ToSingle(o); }
	static Vector3 V(object o) { var a = (ArrayList)o; return new Vector3(F(a[0]), F(a[1]), F(a[2])); }
	static Quaternion Q(object o) { var a = (ArrayList)o; return new Quaternion(F(a[0]), F(a[1]), F(a[2]), F(a[3])); }

	internal static PhotonPlayer Find(object actor) { return actor == null ? null : players.Find(p => p.ID == Convert.ToInt32(actor)); }
	static PhotonView View(object id) { return UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)).Cast<PhotonView>().FirstOrDefault(v => v.viewID == Convert.ToInt32(id)); }

	/// <summary>Each frame (PhotonHandler): what arrived, while the message queue runs; and the owned views' transforms.</summary>
	internal static void Dispatch()
	{
		while (isMessageQueueRunning)
		{
			Hashtable m;
			lock (incoming)
			{
				if (incoming.Count == 0) break;
				m = incoming.Dequeue();
			}
			if (m.ContainsKey("time")) timeOffset = Convert.ToDouble(m["time"]) - Time.realtimeSinceStartup;
			Handle((string)m["ev"], m);
		}
	}

	/// <summary>Out of any room: the local player alone, its own master.</summary>
	static void Alone()
	{
		room = null;
		players = new List<PhotonPlayer> { player };
		masterClient = player;
	}

	static void Handle(string ev, Hashtable m)
	{
		switch (ev)
		{
			case "connected":
				connected = true;
				connectionStateDetailed = PeerState.JoinedLobby;
				SendMonoMessage("OnConnectedToPhoton");
				break;
			case "failed":
				connectionStateDetailed = PeerState.Disconnected;
				SendMonoMessage("OnFailedToConnectToPhoton");
				break;
			case "lost":
				bool was = connected;
				connected = false;
				writer = null;
				socket = null;
				Alone();
				connectionStateDetailed = PeerState.Disconnected;
				if (was) SendMonoMessage("OnConnectionFail");
				SendMonoMessage("OnDisconnectedFromPhoton");
				break;
			case "rooms":
				roomList = ((ArrayList)m["rooms"]).Cast<Hashtable>().Select(r => new RoomInfo { name = (string)r["name"], playerCount = (int)r["count"], maxPlayers = (int)r["max"] }).ToArray();
				SendMonoMessage(roomListArrived ? "OnReceivedRoomListUpdate" : "OnReceivedRoomList");
				roomListArrived = true;
				break;
			case "joined":
				player.ID = (int)m["actor"];
				players = new List<PhotonPlayer> { player };
				foreach (Hashtable p in (ArrayList)m["players"])
					if ((int)p["actor"] != player.ID) players.Add(new PhotonPlayer { ID = (int)p["actor"], name = (string)p["name"] });
				masterClient = Find(m["master"]);
				room = new Room { name = (string)m["room"], maxPlayers = (int)m["max"], playerCount = players.Count };
				connectionStateDetailed = PeerState.Joined;
				SendMonoMessage("OnJoinedRoom");
				break;
			case "joinfail":
				connectionStateDetailed = PeerState.JoinedLobby;
				SendMonoMessage("OnPhotonJoinRoomFailed");
				break;
			case "join":
				var joined = new PhotonPlayer { ID = (int)m["actor"], name = (string)m["name"] };
				players.Add(joined);
				room.playerCount = players.Count;
				SendMonoMessage("OnPhotonPlayerConnected", joined);
				break;
			case "leave":
				PhotonPlayer gone = Find(m["actor"]);
				players.Remove(gone);
				masterClient = Find(m["master"]);
				room.playerCount = players.Count;
				SendMonoMessage("OnPhotonPlayerDisconnected", gone);
				break;
			case "left":
				Alone();
				connectionStateDetailed = PeerState.JoinedLobby;
				SendMonoMessage("OnLeftRoom");
				break;
			case "name":
				PhotonPlayer named = Find(m["actor"]);
				if (named != null) named.name = (string)m["name"];
				break;
			case "inst":
				Spawn((string)m["prefab"], V(m["p"]), Q(m["r"]), (int)m["owner"], (ArrayList)m["views"], false);
				break;
			case "destroy":
				foreach (object id in (ArrayList)m["views"])
				{
					PhotonView v = View(id);
					if (v != null) UnityEngine.Object.Destroy(v.gameObject);
				}
				break;
			case "rpc":
				PhotonView target = View(m["view"]);
				if (target != null) target.ExecuteRpc((string)m["m"], Find(m["from"]), ((ArrayList)m["a"]).ToArray());
				break;
			case "sync":
				PhotonView synced = View(m["view"]);
				if (synced != null)
				{
					synced.transform.position = V(m["p"]);
					synced.transform.rotation = Q(m["r"]);
				}
				break;
		}
	}

	/// <summary>The owner's transform of each view whose synchronization is not Off, to the others in the room.</summary>
	internal static void SendTransforms()
	{
		if (room == null) return;
		foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
			if (v.synchronization != ViewSynchronization.Off && v.viewID != 0 && v.isMine)
				Send(new Hashtable { { "op", "sync" }, { "view", v.viewID }, { "p", V(v.transform.position) }, { "r", Q(v.transform.rotation) } });
	}

	/// <summary>Sends a PUN callback (OnJoinedRoom, OnFailedToConnectToPhoton, ...) to every active GameObject.</summary>
	internal static void SendMonoMessage(string methodName, object value = null)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>PUN's per-frame driver: dispatches what arrived and sends the owned views' transforms ten times a second.</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	float nextSend;

	void OnDestroy()
	{
		PhotonNetwork.Shutdown();
	}

	void Update()
	{
		PhotonNetwork.Dispatch();
		if (Time.time >= nextSend)
		{
			nextSend = Time.time + 0.1f;
			PhotonNetwork.SendTransforms();
		}
	}
}
