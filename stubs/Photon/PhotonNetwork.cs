// Stands in for Photon PUN's client: PhotonNetwork, the static entry to rooms, instantiation and RPCs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Until a server connection exists, this client plays alone: its local player is the master client, objects
/// are instantiated here only, and RPCs reach the targets on this client.
/// </summary>
public static class PhotonNetwork
{
	public static PhotonPlayer player { get; internal set; } = new PhotonPlayer { ID = 1, name = "" };
	internal static PhotonPlayer masterClient = player;
	internal static List<PhotonPlayer> players = new List<PhotonPlayer> { player }; // the local player and the others in the room
	internal static RoomInfo[] roomList = new RoomInfo[0];
	static int lastViewID;

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool isMasterClient { get { return masterClient == player; } }
	public static Room room { get; internal set; }
	public static bool connected { get; internal set; }
	public static PeerState connectionStateDetailed { get; internal set; }
	public static double time { get { return Time.time; } }
	public static bool isMessageQueueRunning { get; set; } = true;

	public static void ConnectUsingSettings(string gameVersion)
	{
		connectionStateDetailed = PeerState.Disconnected;
		SendMonoMessage("OnFailedToConnectToPhoton");
	}

	public static RoomInfo[] GetRoomList()
	{
		return roomList;
	}

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		Debug.LogError("CreateRoom failed: not connected to Photon.");
	}

	public static void JoinRoom(string roomName)
	{
		Debug.LogError("JoinRoom failed: not connected to Photon.");
	}

	public static void LeaveRoom()
	{
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Spawn(prefabName, position, rotation, player.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return Spawn(prefabName, position, rotation, 0);
	}

	/// <summary>
	/// The prefab's views get their ids and owner before the copy is made, so the copy's Awake and OnEnable see them.
	/// </summary>
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId)
	{
		GameObject prefab = (GameObject)Resources.Load(prefabName);
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		foreach (PhotonView v in views)
		{
			v.viewID = player.ID * 100000 + ++lastViewID;
			v.ownerId = ownerId;
		}
		GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in views) v.viewID = v.ownerId = 0;
		return go;
	}

	public static void Destroy(GameObject go)
	{
		Object.Destroy(go);
	}

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered && (target != PhotonTargets.MasterClient || isMasterClient))
			view.ExecuteRpc(methodName, player, parameters);
	}

	internal static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer == player) view.ExecuteRpc(methodName, player, parameters);
	}

	public static void RemoveRPCs()
	{
	}

	public static void RemoveAllBufferedMessages()
	{
	}

	/// <summary>Sends a PUN callback (OnJoinedRoom, OnFailedToConnectToPhoton, ...) to every active GameObject.</summary>
	internal static void SendMonoMessage(string methodName, object value = null)
	{
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
			go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}
}
