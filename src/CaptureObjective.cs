using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Added by ProceduralMission to each unit that must be captured. They share one primary mission objective
/// that counts the targets held by the player's side.
/// </summary>

public class CaptureObjective : MonoBehaviour
{
	static public string targetName;
	static public int totalTargets;
	static List<Unit> mTargets = new List<Unit>();

	void Start ()
	{
		mTargets.Add(GetComponent<Unit>());
		Mission.AddObjective(UpdateStatus, true);
	}

	void OnDestroy () { mTargets.Remove(GetComponent<Unit>()); }

	static void UpdateStatus (Mission.Status status)
	{
		int count = 0;
		foreach (Unit u in mTargets) if (u.faction == Unit.Faction.Player || u.faction == Unit.Faction.PlayerAlly) ++count;
		status.text = targetName + " (" + count + "/" + totalTargets + ")";
		status.progress = Mathf.Clamp01((float)count / totalTargets);
	}
}
