/*
 * Each frame, adds a PlayerClass record for each player in core.photon.playersList whose name
 * isn't listed yet. Then, for records in group gr that have no UI entry, it creates a labelled
 * playerNamePref under this transform and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerListName : Photon.MonoBehaviour {

	public GameObject playerNamePref;
	public UIGrid grid;
	public int gr=1;

	List<PlayerClass> list = new List<PlayerClass> ();


	void Update () {
		foreach (MyPlayer player in core.photon.playersList)
			if (!list.Exists(e => e.playerName == player.photonPlayer.name)) list.Add(new PlayerClass { group = player.group, playerName = player.photonPlayer.name });
		if (list != null) {
						foreach (PlayerClass entry in list) {
								// Setting entry.ngui below keeps a record from being instantiated
								// twice; records are matched by name, so their group is read only
								// once.
								if (entry.ngui == null && entry.group == gr) {
										GameObject nguiEntry;
										nguiEntry = Instantiate (playerNamePref, transform.position, transform.rotation) as GameObject;
										nguiEntry.name = entry.playerName;
										nguiEntry.transform.parent = transform;
										entry.ngui = nguiEntry;
										entry.ngui.GetComponent <UILabel> ().text = entry.playerName;
										grid.Reposition ();
										Debug.Log (">>>>entry.playerName: "+entry.playerName);
								}
						}
				}
	}
}
