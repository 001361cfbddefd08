// Stand-in for NGUI's Localization: key=value texts from Resources/<parameters.GAME_LANGUAGE>.txt.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's Localization component, this plain class loads its texts on first use and loads
/// them again whenever parameters.GAME_LANGUAGE changes.
/// </summary>
public class Localization
{
	static Localization mInst;
	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInst == null || mInst.mLanguage != parameters.GAME_LANGUAGE) mInst = new Localization(parameters.GAME_LANGUAGE);
			return mInst;
		}
	}

	Localization(string language)
	{
		mLanguage = language;
		TextAsset asset = Resources.Load(language) as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
