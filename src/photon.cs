/*
 * Runs the Photon multiplayer session. Load keeps connecting, and PhotonStartGame joins a matching
 * room or creates one with its settings packed into an underscore-separated name. OnJoinedRoom
 * reads the game type and scene index from that name and loads the scene with the message queue
 * paused. OnLevelWasLoaded resumes the queue, picks a team, announces the local player through the
 * UpdatePlayerList RPC and spawns a tank. Each client keeps its own playersList scoreboard,
 * changed only through that RPC. The master client also spawns pickups on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Scoreboard entry for one Photon player; UpdateGUI puts group 2 in the second list and any other
/// group in the first.
/// </summary>
public class MyPlayer
{
	public PhotonPlayer photonPlayer;
	public int kills;
	public int deaths;
	public int group = 1;
	
}

public class photon : Photon.MonoBehaviour
{	
	public int online = 0;
	private RoomInfo[] room; //список доступных комнат 

	private GameObject[] spawnPointsTanks;
	public bool isPaused = false;
	public GameObject Player;

	private bool isQuit = true;
	
	public List<MyPlayer> playersList = new List<MyPlayer>();
	public int myGroup = 1;
	public int gameType = 0;
	public GameObject[] rasxod;
	public float maxRamdomRasxodTime = 2f;
	public int maxRashod = 10;
	public float nextRasxodTime = 2f;
	public int kill = 0;
	public bool useRasxod = true;
		
	/// <summary>
	/// Spawns one random rasxod prefab at a random object tagged RasxodSpawn, but only while fewer
	/// than maxRashod objects tagged RasxodGO exist. Update calls this only on the master client,
	/// and the object is created as a room-owned scene object.
	/// </summary>
	private void CreateRasxod()
	{		
		if(GameObject.FindGameObjectsWithTag("RasxodGO").Length < maxRashod)
		{
			print ("Create Rasxod");
			GameObject[] spawnPointsRasxod = GameObject.FindGameObjectsWithTag("RasxodSpawn");
			int rand = UnityEngine.Random.Range (0, spawnPointsRasxod.Length);
			int rand1 = UnityEngine.Random.Range(0, rasxod.Length);	
			PhotonNetwork.InstantiateSceneObject(rasxod[rand1].name, spawnPointsRasxod[rand].transform.position, Quaternion.identity, 9, null);	
		}
	}
		
	IEnumerator OnLevelWasLoaded(int leavel)
	{
		if(leavel != 0)
		{
			isPaused = false;
			PhotonNetwork.isMessageQueueRunning = true;
			spawnPointsTanks = GameObject.FindGameObjectsWithTag("Spawn"); 
			ngui.gui.selectTankButton.VisibleLeft = false;
			ngui.gui.selectTankButton.VisibleRight = false;

			PhotonNetwork.playerName = parameters.PLAYER_NAME;
			ngui.gui.rashod.VisibleGame = true;
			
			yield return new WaitForSeconds(1f);
			int cnGr1 = 0;
			int cnGr2 = 0;
			if(gameType == 2) 
			{
				ngui.gui.TopLabelGame = "Командный бой насмерть! До 10 убийств.";
				// Joins the smaller team, with ties going to team 1. With 3 players in team 1 and
				// 2 in team 2, the player takes team 2.
				foreach(MyPlayer player in playersList)
					if(player.group == 1) cnGr1++;
				else cnGr2++;
				
				if(cnGr1 > cnGr2)
				{
					print(cnGr1+"/"+cnGr2);
					myGroup = 2;					
				}
				else myGroup = 1;
				
				photonView.RPC("UpdatePlayerList", PhotonTargets.All, PhotonNetwork.player, 0 , 0, myGroup);
			}
			if(gameType == 1)
			{
				ngui.gui.TopLabelGame = "Бой насмерть! До 10 убийств.";
				photonView.RPC("UpdatePlayerList", PhotonTargets.All, PhotonNetwork.player, 0 , 0, 1);
			}
			
			SpawnPlayer(); 
		}
		else
		{
			ngui.gui.rashod.VisibleGame = false;
		}
	}
		
	/// <summary>
	/// Sends only the local player's own entry, and only to the newcomer. Every client in the room
	/// runs this, so the newcomer rebuilds the whole scoreboard.
	/// </summary>
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		print("Connect: "+newPlayer.name);
		foreach(MyPlayer player in playersList)
		{
			
			if(player.photonPlayer == PhotonNetwork.player)
			{
				photonView.RPC("UpdatePlayerList", newPlayer, PhotonNetwork.player, player.kills, player.deaths, player.group);
				break;
			}
			
		}
		
	}
	
	public void OnPhotonPlayerDisconnected(PhotonPlayer delPlayer)
	{
		foreach(MyPlayer player in playersList)
		{
			if(player.photonPlayer == delPlayer)
			{
				// Breaks right after Remove, because continuing a foreach over a List after
				// changing it throws.
				playersList.Remove(player);
				UpdateGUI();
				break;
			}
		}				
	}

	/// <summary>
	/// Adds kills and deaths as deltas to the entry for am, creating the entry if absent. Group 4
	/// means keep the current group, which AmDestroy relies on so that a kill or death never moves
	/// a player between teams. Any entry above 9 kills starts EndGame on this client.
	/// </summary>
	[RPC]
	void UpdatePlayerList(PhotonPlayer am, int kills, int deaths, int group)
	{
		bool add = false;
		foreach(MyPlayer player in playersList)
		{
			if(player.photonPlayer == am)
			{
				player.kills += kills;
				player.deaths += deaths;
				if(group != 4) player.group = group;
				add = true;
				if(player.kills > 9)
				{
					print("EndGame");
					StartCoroutine(EndGame());
				}	
				// Counts the local player's calls that add no death as a streak and resets it on a
				// death. From the second call a sound plays: the third in a row plays
				// killSound[1], and the seventh or more plays killSound[5].
				if(PhotonNetwork.player == am)
				{
					if(deaths == 0)
					{
						kill = kill+1;
					}
						else
					{
						kill = 0;
					}
					if(kill > 1)
					{
						GameObject kp = Instantiate(core.sounds.soundPrefab, Player.gameObject.transform.position, Quaternion.identity ) as GameObject;
						
						if(kill == 2) kp.audio.clip = core.sounds.killSound[0];
						if(kill == 3) kp.audio.clip = core.sounds.killSound[1];
						if(kill == 4) kp.audio.clip = core.sounds.killSound[2];
						if(kill == 5) kp.audio.clip = core.sounds.killSound[3];
						if(kill == 6) kp.audio.clip = core.sounds.killSound[4];
						if(kill > 6)kp.audio.clip = core.sounds.killSound[5];
					
						kp.audio.Play();
					}
				}
				
			}
			
		}
		if(!add)
		{
			MyPlayer newPlayer = new MyPlayer();
			newPlayer.photonPlayer = am;
			newPlayer.kills = kills;
			newPlayer.deaths = deaths;
			if(group != 4) newPlayer.group = group;			
			playersList.Add(newPlayer);	
		}
		UpdateGUI();		
	}
	
	
	/// <summary>
	/// Shows the local player's result, with money at ten per kill, so 10 kills show 100. It then
	/// starts SaveRekord and counts down five seconds. Finally it zeroes every entry's kills and
	/// deaths on this client.
	/// </summary>
	IEnumerator EndGame()
	{
		foreach(MyPlayer player in playersList)
		{
			if(player.photonPlayer == PhotonNetwork.player)
			{
				ngui.gui.scorePanel.Visible = true;
				ngui.gui.scorePanel.Star = player.kills.ToString();
				ngui.gui.scorePanel.Baks = (player.kills*10).ToString();
				StartCoroutine(core.network.actions.SaveRekord(player.kills, player.deaths, 0));
			}				
		}
		
		ngui.gui.scorePanel.Text = "Новый раунд через 5";
		yield return new WaitForSeconds(1f);
		ngui.gui.scorePanel.Text = "Новый раунд через 4";
		yield return new WaitForSeconds(1f);
		ngui.gui.scorePanel.Text = "Новый раунд через 3";
		yield return new WaitForSeconds(1f);
		ngui.gui.scorePanel.Text = "Новый раунд через 2";
		yield return new WaitForSeconds(1f);
		ngui.gui.scorePanel.Text = "Новый раунд через 1";
		yield return new WaitForSeconds(1f);
		
		
		foreach(MyPlayer player in playersList)
		{
			player.deaths = 0;
			player.kills = 0;
		}
		ngui.gui.scorePanel.Visible = false;
		UpdateGUI();		
	}
	
	private void UpdateGUI()
	{
		ngui.gui.GuiPlayerList1.Clear();
		ngui.gui.GuiPlayerList2.Clear();	
		foreach(MyPlayer player in playersList)
		{
			if(player.group == 2)
				ngui.gui.GuiPlayerList2.Add(new GuiPlayer {PlayerName=player.photonPlayer.name, Kills=player.kills.ToString(), Deaths=player.deaths.ToString()});
			else
				ngui.gui.GuiPlayerList1.Add(new GuiPlayer {PlayerName=player.photonPlayer.name, Kills=player.kills.ToString(), Deaths=player.deaths.ToString()});			
		}
	}
	
	
	
	/// <summary>
	/// Broadcasts one death for am and, if there is a killer, one kill for it, both with group 4 so
	/// teams stay. It then removes the networked tank and spawns a new one.
	/// </summary>
	public void AmDestroy(PhotonPlayer am, PhotonPlayer killer)
	{
		print("AmDestroy");
		photonView.RPC("UpdatePlayerList", PhotonTargets.All, am, 0, 1, 4);
		if(killer!=null)
		{
			photonView.RPC("UpdatePlayerList", PhotonTargets.All, killer, 1, 0, 4);
		}
		if(Player!=null)
		{
			PhotonNetwork.Destroy(Player);
		}
		SpawnPlayer();
	}	
		
	/// <summary>
	/// Needs spawnPointsTanks, which OnLevelWasLoaded fills. It places the selected tank at a
	/// random spawn point with the main camera's rotation, then sends it SetParameters.
	/// </summary>
	public void SpawnPlayer()
	{
		if(Player)
			Destroy(Player);
		
		int rand = UnityEngine.Random.Range(0, spawnPointsTanks.Length); 
		Player = PhotonNetwork.Instantiate(SelectTank.tank.name, spawnPointsTanks[rand].transform.position, MainCamera.main.gameObject.transform.rotation, 0);
		Player.SendMessage("SetParameters");
	}
	
	/// <summary>
	/// Clearing persistent.thisScript lets the next persistent component to wake register itself
	/// instead of destroying itself as a duplicate.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		print("Disconnected from Photon");
		Playtomic.Log.CustomMetric("Disconnected from Photon", "Error", true);
		Playtomic.Log.ForceSend();
		persistent.thisScript = null;
		Application.LoadLevel(0);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Clears this client's buffered messages and RPCs before leaving, so players joining later do
	/// not receive them. OnLeftRoom then returns to scene 0.
	/// </summary>
	public void LeaveRoom()
	{
		if (PhotonNetwork.connected)
		{			
			PhotonNetwork.RemoveAllBufferedMessages();
			PhotonNetwork.RemoveRPCs();
			ngui.CloseWindows();
			PhotonNetwork.LeaveRoom();
		}
	}
	
	
	public void OnLeftRoom()
	{
		core.ngui.DownloadColplete();
		isPaused = true;
		Player = null;
		ngui.gui.buttonPanel.MenuVisible = true;
		ngui.CloseWindows();	
		Application.LoadLevel(0);
	}

	
	void Update()
	{		
		if(Input.GetKeyDown(KeyCode.Escape) && isPaused && isQuit && PhotonNetwork.room == null)
		{
			Application.Quit();
			isQuit = false;
		}

		if(Input.GetKeyDown(KeyCode.Alpha1) && ngui.gui.rashod.VisibleGame)
		{
			print ("UseRasxod1");
			core.network.actions.StartCoroutine(core.network.actions.UseArtifact(1));
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha2) && ngui.gui.rashod.VisibleGame)
		{
			print ("UseRasxod2");
			core.network.actions.StartCoroutine(core.network.actions.UseArtifact(2));
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha3) && ngui.gui.rashod.VisibleGame)
		{
			print ("UseRasxod3");
			core.network.actions.StartCoroutine(core.network.actions.UseArtifact(3));
		}

		if(Input.GetKeyDown(KeyCode.Alpha4) && ngui.gui.rashod.VisibleGame)
		{
			print ("UseRasxod4");
			core.network.actions.StartCoroutine(core.network.actions.UseArtifact(4));
		}

		if(PhotonNetwork.room != null)
		{
			if(PhotonNetwork.isMasterClient)
			{
				nextRasxodTime -= Time.deltaTime;
				
				if(nextRasxodTime < 0)
				{
					nextRasxodTime = UnityEngine.Random.Range(1f,maxRamdomRasxodTime);
					CreateRasxod();
				}
			}
				
			// && binds tighter than ||, so Tab toggles pause at any time, while Escape does so
			// only when a tank exists.
			if(Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape) && Player)
			{
				isPaused = !isPaused;
				ngui.CloseWindows();
			}
			
			if(isPaused)
			{
				ngui.gui.buttonPanel.Visible = true;
				ngui.gui.gamePanel.Visible = false;
			}
			else
			{
				ngui.gui.buttonPanel.Visible = false;
				ngui.gui.gamePanel.Visible = true;
			}
		}
	}
	
	/// <summary>
	/// Picks a guest name from Guest1 to Guest9998, since the upper bound of int Random.Range is
	/// excluded. It then retries ConnectUsingSettings every two seconds until connected.
	/// </summary>
	public IEnumerator Load() 
	{	
		PhotonNetwork.playerName = "Guest"+UnityEngine.Random.Range(1, 9999);
		
		while(!PhotonNetwork.connected) 
		{
			if (!PhotonNetwork.connected)
			{
				PhotonNetwork.ConnectUsingSettings(parameters.GAME_VERSION_PHOTON);
				
			}
			yield return new WaitForSeconds(2);	 
		}
	}	
	
	/// <summary>
	/// Considers only rooms whose first name part equals the Photon version and that hold at most 5
	/// players. With none, it creates a room, or retries after two seconds if a join is in
	/// progress. Otherwise it joins a random candidate, waits three seconds and starts over if
	/// still not in a room.
	/// </summary>
	public IEnumerator PhotonStartGame() 
	{
		room = PhotonNetwork.GetRoomList();
		List<RoomInfo> freeRooms = new List<RoomInfo>();
		foreach (RoomInfo r in room)
		{
			string[] arr = r.name.Split("_"[0]);
			if(arr[0] == parameters.GAME_VERSION_PHOTON && r.playerCount <=5)
			{
				freeRooms.Add(r);
			}
		}
		if(freeRooms.Count == 0)
		{
			if (PhotonNetwork.connectionStateDetailed != PeerState.Joining)
			{
				Int16 serverName =0;
				
				double time = PhotonNetwork.time;
				if(PhotonNetwork.time > 10000)
				{
					// Uses the server time's distance from its nearest multiple of 100000 as the
					// room number. For example, 123456.7 rounds to 100000, leaving 23456.7, which
					// gives 23457.
					serverName = (Int16)Mathf.Abs(Mathf.Round((float)(PhotonNetwork.time-(Mathf.Round((float)time/100000f)*100000f))));
				}
				else
				{
					serverName = (Int16)Mathf.Abs(Mathf.Round((float)time));
				}
				
				CreateRoom(""+serverName,4,UnityEngine.Random.Range(1, 3),"Океан",UnityEngine.Random.Range(1,3),5);
			}
			else
			{
				yield return new WaitForSeconds(2f);
				StartCoroutine(PhotonStartGame());
			}
		}
		else
		{
			//Random room
			RoomInfo currentRoom = freeRooms[UnityEngine.Random.Range(0,freeRooms.Count)];
			string[] arr = currentRoom.name.Split("_"[0]);
			Debug.Log("PhotonNetwork.JoinRoom: " + currentRoom.name);
			if (PhotonNetwork.connectionStateDetailed != PeerState.Joining)
			{
				Debug.Log (arr[2]);
				PhotonNetwork.JoinRoom(currentRoom.name);
			}
			yield return new WaitForSeconds(3f);
			if(PhotonNetwork.room != null) yield break;
			StartCoroutine(PhotonStartGame());
			
		}
	}	
	
	/// <summary>
	/// Sets the room limit to (playerCount + 1) * 2, so 4 gives 10. It packs the settings into the
	/// name as version_date_nameRoom_gameType_mapName_toolbarInt1_timeSet, and the callers pass 1
	/// or 2 for gameType and toolbarInt1.
	/// </summary>
	public void CreateRoom(string nameRoom, int playerCount, int gameType, string mapName, int toolbarInt1, int timeSet)
	{
		playerCount++;
		playerCount *= 2;
		Playtomic.Log.CustomMetric("CreateRoom", "Event", true);
		Playtomic.Log.ForceSend();
		PhotonNetwork.CreateRoom(parameters.GAME_VERSION_PHOTON+"_"+DateTime.Now.ToString()+"_"+nameRoom+"_"+gameType+"_"+mapName+"_"+toolbarInt1+"_"+timeSet, true, true, playerCount);
	}
	
	public void OnConnectionFail() 
	{
		Playtomic.Log.CustomMetric("OnConnectionFail", "Error", true);
		Playtomic.Log.ForceSend();
	}
	
	public void OnFailedToConnectToPhoton() 
	{
		Playtomic.Log.CustomMetric("OnFailedToConnectToPhoton", "Error", true);
		Playtomic.Log.ForceSend();
	}	
	
	public void OnReceivedRoomList()
	{
		OnReceivedRoomListView();
		Playtomic.Log.LevelAverageMetric("Online", 1, online);
		Playtomic.Log.ForceSend();
	}
	
	public void OnReceivedRoomListUpdate()
	{
		OnReceivedRoomListView();
	}
	
	/// <summary>
	/// Sums the players of every room whose name contains the Photon version into online, which
	/// OnReceivedRoomList also reports. Each such room is listed under part 2 of its name.
	/// </summary>
	public void OnReceivedRoomListView()
	{
		online = 0;
		ngui.gui.RoomList.Clear();
		room = PhotonNetwork.GetRoomList();
		for (int i=0; i<room.Length;i++)
		{
			if(room[i].name.Contains(parameters.GAME_VERSION_PHOTON))
			{
				
				string[] arrRoom = room[i].name.Split("_"[0]);
		
				online += room[i].playerCount;
				GRoom r = new GRoom();
				r.Name = arrRoom[2];
				r.Players = room[i].playerCount.ToString()+"/"+room[i].maxPlayers.ToString();
				r.Conect = room[i].name;
				ngui.gui.RoomList.Add(r);
			}
		}
		ngui.gui.Online = Localization.instance.Get("Online")+" "+online.ToString();
	}
	
	/// <summary>
	/// Stops the message queue so incoming RPCs wait until the new scene has loaded, and
	/// OnLevelWasLoaded turns it back on. Part 3 of the room name is the game type, and part 5 is
	/// the build index of the scene to load.
	/// </summary>
	void OnJoinedRoom() 
	{
		playersList = new List<MyPlayer>();
		Playtomic.Log.Play();
		Playtomic.Log.CustomMetric("OnJoinedRoom", "Event", true);
		Playtomic.Log.ForceSend();
		PhotonNetwork.isMessageQueueRunning = false;
		string[] arr = PhotonNetwork.room.name.Split("_"[0]);
		print(arr[3]);
		string levelName = arr[5];
		
		gameType = int.Parse(arr[3]);
		StartCoroutine(LoadLevelAsync(levelName));
	}
	
	IEnumerator LoadLevelAsync(string levelName)
	{
        Debug.Log("levelName: " + levelName);
        AsyncOperation op = Application.LoadLevelAsync(Int32.Parse(levelName));

        while (!op.isDone)
        {
            yield return null;
        }
	}
}
