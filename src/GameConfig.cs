/*
 * Holds scene-wide settings, textures and styles; the most recently enabled instance is exposed
 * through the static Instance, which any disable resets to null.
 */
using UnityEngine;

/// <summary>
/// Global game configuration.
/// </summary>

[AddComponentMenu("Scripts/Game/Config")]
public class GameConfig : MonoBehaviour
{
	[System.Serializable]
	public class FactionColor
	{
		public Color main = new Color(0,0,0,0);
		public Color secondary = new Color(0,0,0,0);
		public Color minor = new Color(0,0,0,0);
	}

	static GameConfig mInstance = null;

	public static GameConfig Instance
	{
		get {
			return mInstance;
		}
	}

	void OnEnable ()
	{
		mInstance = this;
	}

	void OnDisable ()
	{
		mInstance = null;
	}

	public float difficulty = 1.0f;

	public int captureObjectives = 0;
	public int destroyObjectives = 0;
	public Texture2D aimBoxTexture;
	public Texture2D aimCrossTexture;
	
	public Texture2D hp;
	public Texture2D guard;
	public Texture2D expl;
	public Texture2D speed;
	
	public GUIStyle nameStyle;
	public GUIStyle nameStyleRed;
	public GUIStyle actionStyle;

	public FactionColor[] factionColors;

	/// <summary>
	/// Fallback set whose colors are all zero, alpha included, so anything drawn with it is
	/// transparent.
	/// </summary>
	FactionColor mInvisible = new FactionColor();

	/// <summary>
	/// Get the default color set for the specified faction.
	/// </summary>

	public FactionColor GetFactionColor (int faction)
	{
		// With two configured entries, faction 1 returns its entry, faction 2 uses the player
		// profile's colors when one exists, and -1 gets the transparent set.
		if (faction >= 0)
		{
			if (faction < factionColors.Length) return factionColors[faction];
			Profile profile = Profile.GetPlayerProfile();
			if (profile != null) return profile.GetProfileColors();
		}
		return mInvisible;
	}
}
