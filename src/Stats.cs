using UnityEngine;
using System.Collections.Generic;

// As it progresses, the game launches a lot of events, each one marked by a keyword.
// Each keyword is then added to the stats manager.
// The stats manager, after the mission ends, passes the stats back to the profile.
[AddComponentMenu("Scripts/Managers/Stats")]
public class Stats : MonoBehaviour
{
	public delegate void SaveStatDelegate (string name, int value);
	/// <summary>
	/// Both dictionaries stay null until Start runs, so IncrementStat and ShotFired need a started
	/// Stats component.
	/// </summary>
	static Dictionary<string, int> mProfileStats = null;
	static Dictionary<string, int> mMissionStats = null;
	/// <summary>
	/// When a mission ends, every delegate registered here receives each profile stat.
	/// </summary>
	public static List<SaveStatDelegate> saveList = new List<SaveStatDelegate>();

	// Mission status callback monitoring
	void Start () { Mission.AddStatusCallback(MissionCompleted); mProfileStats = new Dictionary<string, int>(); mMissionStats = new Dictionary<string, int>(); }
	void OnDestroy () { Mission.RemoveStatusCallback(MissionCompleted); }

	/// <summary>
	/// Builds a new list on every call, so callers may modify it.
	/// </summary>
	public static List<string> GetBaseProfileStats ()
	{
		List<string> list = new List<string>();
		list.Add("MX-60 Destroyed");
		list.Add("AP-30 Destroyed");
		list.Add("EZ-80 Destroyed");
		list.Add("Turret Destroyed");
		list.Add("Radar Site Destroyed");
		list.Add("Explosive Shot");
		list.Add("Piercing Shot");
		list.Add("Electric Shot");
		return list;
	}

	// Called when a mission is completed
	void MissionCompleted (bool success)
	{
		// Save every stat
		foreach (SaveStatDelegate del in saveList)
		{
			foreach (KeyValuePair<string, int> pair in mProfileStats)
			{
				del(pair.Key, pair.Value);
			}

			// Ratio is kills per death times 100 in integer math: 7 kills and 2 deaths give 350.
			// It is skipped when there are no deaths.
			if (mProfileStats.ContainsKey("Kills") && mProfileStats.ContainsKey("Deaths") && mProfileStats["Deaths"] != 0)
			{
				int val = Mathf.RoundToInt(mProfileStats["Kills"] * 100 / mProfileStats["Deaths"]);
				del("Kill Ratio", val);
			}
		}
	}

	// Increment the specified stat
	public static void IncrementStat (string stat, int value, bool profileStat)
	{
		// Only profile stats are passed to saveList; mission stats stay here.
		Dictionary<string, int> dict = profileStat ? mProfileStats : mMissionStats;
		if (!dict.ContainsKey(stat)) dict.Add(stat, 0);
		dict[stat] += value;
	}

	public static void ShotFired (Ammunition ammoType)
	{
		// Each shot is counted in both tables under a key such as "Piercing Shot", matching the
		// base profile list.
		IncrementStat(ammoType.damageType.ToString() + " Shot", 1, false);
		IncrementStat(ammoType.damageType.ToString() + " Shot", 1, true);
	}
}
