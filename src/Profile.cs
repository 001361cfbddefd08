/*
 * Gives an object a numbered profile that decides its tank colours, its unit faction and where its
 * stats are stored in PlayerPrefs. Numbers at or above the offset of 100 are player profiles, and
 * their data lives under keys "Profile<n>", where n is the number minus 100. Lower numbers are
 * faction numbers coloured from GameConfig. Enabled instances sit in a static list that GetProfile
 * and GetPlayerProfile search, and each one registers SaveStat with Stats while enabled. The
 * stored current profile index is shared with the selection menu through the "CurrentProfile" key.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Player/Profie")]
public class Profile : MonoBehaviour
{
	public int profileNumber;
	public bool playerProfile = false;
	/// <summary>
	/// Set once the first Tank Skin material has given its colours, so later recolouring never
	/// overwrites the captured defaults.
	/// </summary>
	bool mDefaultsSet = false;
	public bool setSecondaryColor = true;
	public bool setMinorColor = true;
	public bool setFaction = true;
	Color[] mOriginalColor = new Color[3];

	static List<Profile> mProfiles = new List<Profile>();
	static int mProfileOffset = 100;
	
	static Profile mPlayerProfile = null;

	void OnEnable ()
	{
		if(playerProfile)
		{
			// This runs before colouring and faction assignment so both use the number; a stored
			// index of 2 gives number 102 and keys starting with "Profile2".
			profileNumber = PlayerPrefs.GetInt("CurrentProfile", 0) + mProfileOffset;
			mPlayerProfile = this;
		}
		mProfiles.Add(this);
		SetTankColor();

		if(setFaction)
			SetFaction();
		
		Stats.saveList.Add (SaveStat);
	}

	void OnDisable ()
	{
		mProfiles.Remove(this);
		Stats.saveList.Remove (SaveStat);
		
		if(mPlayerProfile == this)
		{
			mPlayerProfile = null;
		}
	}
	
	static public Profile GetPlayerProfile()
	{
		// Falls back to searching the enabled list for the stored index, and returns null when no
		// such profile is enabled.
		if(mPlayerProfile == null)
	    	mPlayerProfile = GetProfile(PlayerPrefs.GetInt("CurrentProfile", 0));

	    return mPlayerProfile;
	}

	static public Profile GetProfile (int index)
	{
		foreach(Profile profile in mProfiles)
		{
			if(profile.profileNumber == (index + mProfileOffset))
				return profile;
		}
		return null;
	}

	static public void SetCurrentProfile(int profile)
	{
		PlayerPrefs.SetInt("CurrentProfile", profile);
	}

	public GameConfig.FactionColor GetProfileColors()
	{
		string key = "Profile" + (profileNumber - mProfileOffset);
		GameConfig.FactionColor colors = new GameConfig.FactionColor();
		// Missing keys fall back to the material's original colours, which stay at their defaults
		// until SetTankColor has found a Tank Skin material.
		colors.main = ToolsUI.GetColor(key + "_Color0", mOriginalColor[0]);
		colors.secondary = ToolsUI.GetColor(key + "_Color1", mOriginalColor[1]);
		colors.minor = ToolsUI.GetColor(key + "_Color2", mOriginalColor[2]);
		return colors;
	}

	public void SetProfileColors(GameConfig.FactionColor colors)
	{
		SetProfileColors(colors.main, colors.secondary, colors.minor);
	}

	public void SetProfileColors(Color main, Color secondary, Color minor)
	{
		string key = "Profile" + (profileNumber - mProfileOffset);
		ToolsUI.SetColor(key + "_Color0", main);
		ToolsUI.SetColor(key + "_Color1", secondary);
		ToolsUI.SetColor(key + "_Color2", minor);
	}

	public void SetTankColor()
	{
		Renderer[] rend = ToolsUI.GetLikelyRoot(transform).GetComponentsInChildren<Renderer>();
				
		foreach(Renderer ren in rend)
		{
			Material[] mats = ren.materials;
			for(int i = 0; i < mats.Length; i++)
				if(mats[i].name.Contains("Tank Skin"))
				{
					if(mDefaultsSet == false)
					{
						mOriginalColor[0] = mats[i].GetColor("_Color0");
						mOriginalColor[1] = mats[i].GetColor("_Color1");
						mOriginalColor[2] = mats[i].GetColor("_Color2");
						mDefaultsSet = true;
					}
				
					if(profileNumber >= mProfileOffset)
					{						
						string key = "Profile" + (profileNumber - mProfileOffset);
						mats[i].SetColor("_Color0", ToolsUI.GetColor(key + "_Color0", mOriginalColor[0]));
						if(setSecondaryColor)
							mats[i].SetColor("_Color1", ToolsUI.GetColor(key + "_Color1", mOriginalColor[1]));
						if(setMinorColor)
							mats[i].SetColor("_Color2", ToolsUI.GetColor(key + "_Color2", mOriginalColor[2]));
						
					}
					else
					{
						GameConfig.FactionColor col = GameConfig.Instance.GetFactionColor(profileNumber);
						mats[i].SetColor("_Color0", col.main);
						if(setSecondaryColor)
							mats[i].SetColor("_Color1", col.secondary);
						if(setMinorColor)
							mats[i].SetColor("_Color2", col.minor);
					}
				}
		}
	}	// end SetTankColor

	public void SetFaction()
	{
		Unit unit = ToolsUI.GetUnit(transform);
		if(unit != null)
			unit.faction = profileNumber;
	}

	public void DeleteProfile()
	{
		string key = "Profile" + (profileNumber - mProfileOffset);
		PlayerPrefs.DeleteKey(key + "_Color0");
		PlayerPrefs.DeleteKey(key + "_Color1");
		PlayerPrefs.DeleteKey(key + "_Color2");
		// Runs after the colour keys are removed, so the tank reverts to its captured original
		// colours.
		SetTankColor();

		List<string> statsList = Stats.GetBaseProfileStats();
		foreach(string stat in statsList)
		{
			PlayerPrefs.DeleteKey(key + stat);
		}
	}

	public int ReadStat(string stat)
	{
		string key = "Profile" + (profileNumber - mProfileOffset);
		return PlayerPrefs.GetInt(key + stat, 0);
	}

	public void SaveStat(string stat, int value)
	{
		string key = "Profile" + (profileNumber - mProfileOffset);
		key += stat;

		// Adds to the stored total rather than replacing it, starting from 0 for a new key.
		int statValue = PlayerPrefs.GetInt(key, 0);
		PlayerPrefs.SetInt(key, statValue + value);
	}
}
