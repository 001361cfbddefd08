using UnityEngine;

/// <summary>
/// Static helper functions used by the game and UI scripts.
/// </summary>

public static class ToolsUI
{
	static Texture2D mBlank;

	/// <summary>
	/// Plain white texture, used to draw colored bars.
	/// </summary>

	static public Texture2D blankTexture
	{
		get
		{
			if (mBlank == null)
			{
				mBlank = new Texture2D(1, 1);
				mBlank.SetPixel(0, 0, Color.white);
				mBlank.Apply();
			}
			return mBlank;
		}
	}

	/// <summary>
	/// Find the Unit on the transform or on the closest of its parents. Returns null if there is none.
	/// </summary>

	static public Unit GetUnit (Transform t)
	{
		for (; t != null; t = t.parent)
		{
			Unit unit = t.GetComponent<Unit>();
			if (unit != null) return unit;
		}
		return null;
	}

	/// <summary>
	/// The highest parent that holds a Unit or a Rigidbody, or the transform itself if none does.
	/// </summary>

	static public Transform GetLikelyRoot (Transform t)
	{
		Transform root = t;
		for (Transform p = t; p != null; p = p.parent)
			if (p.GetComponent<Unit>() != null || p.rigidbody != null) root = p;
		return root;
	}

	/// <summary>
	/// Find the rigidbody on the transform or on the closest of its parents.
	/// </summary>

	static public Rigidbody GetRigidbody (Transform t)
	{
		for (; t != null; t = t.parent) if (t.rigidbody != null) return t.rigidbody;
		return null;
	}

	/// <summary>
	/// Whether the GUI screen position is on the screen.
	/// </summary>

	static public bool IsVisible (Vector2 pos) { return pos.x >= 0f && pos.y >= 0f && pos.x <= Screen.width && pos.y <= Screen.height; }

	/// <summary>
	/// Draw a label with the specified alpha.
	/// </summary>

	static public void DrawLabel (Rect rect, string text, GUIStyle style, float alpha)
	{
		GUI.color = new Color(1f, 1f, 1f, alpha);
		GUI.Label(rect, text, style);
		GUI.color = Color.white;
	}

	/// <summary>
	/// Draw a texture button centered on the specified position. Returns whether it was clicked.
	/// </summary>

	static public bool DrawCenteredButton (Vector2 pos, Texture2D tex, bool markAsUI, float scale)
	{
		float w = tex.width * scale;
		float h = tex.height * scale;
		Rect rect = new Rect(pos.x - w * 0.5f, pos.y - h * 0.5f, w, h);
		if (markAsUI) GUIManager.MarkAreaAsUI(rect);
		return GUI.Button(rect, tex, GUIStyle.none);
	}

	/// <summary>
	/// Colors are saved in PlayerPrefs as one RGBA integer under the key.
	/// </summary>

	static public Color GetColor (string key, Color defaultColor)
	{
		if (!PlayerPrefs.HasKey(key)) return defaultColor;
		int v = PlayerPrefs.GetInt(key);
		return new Color(((v >> 24) & 255) / 255f, ((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f);
	}

	static public void SetColor (string key, Color c)
	{
		PlayerPrefs.SetInt(key, (Mathf.RoundToInt(c.r * 255f) << 24) | (Mathf.RoundToInt(c.g * 255f) << 16) |
			(Mathf.RoundToInt(c.b * 255f) << 8) | Mathf.RoundToInt(c.a * 255f));
	}

	/// <summary>
	/// World-space bounds of all the renderers under the transform.
	/// </summary>

	static public Bounds CalculateWorldBounds (Transform t)
	{
		Renderer[] rens = t.GetComponentsInChildren<Renderer>();
		if (rens.Length == 0) return new Bounds(t.position, Vector3.zero);
		Bounds b = rens[0].bounds;
		for (int i = 1; i < rens.Length; ++i) b.Encapsulate(rens[i].bounds);
		return b;
	}

	/// <summary>
	/// Same bounds with the center relative to the transform.
	/// </summary>

	static public Bounds CalculateLocalBounds (Transform t)
	{
		Bounds b = CalculateWorldBounds(t);
		b.center = t.InverseTransformPoint(b.center);
		return b;
	}

	/// <summary>
	/// The float rounded to an integer, kept to 16 bits so that two of them fit in one seed.
	/// </summary>

	static public int EncodeFloatToInt (float val) { return Mathf.RoundToInt(val) & 0xFFFF; }

	/// <summary>
	/// Calculate the normals of a [y, x] heightmap with one sample a unit apart. Edges wrap around or are clamped.
	/// </summary>

	static public void HeightMapToNormals (float[,] heights, Vector3[,] normals, bool wrap)
	{
		int h = heights.GetLength(0);
		int w = heights.GetLength(1);

		for (int y = 0; y < h; ++y)
		{
			int y0 = wrap ? (y + h - 1) % h : Mathf.Max(y - 1, 0);
			int y1 = wrap ? (y + 1) % h : Mathf.Min(y + 1, h - 1);

			for (int x = 0; x < w; ++x)
			{
				int x0 = wrap ? (x + w - 1) % w : Mathf.Max(x - 1, 0);
				int x1 = wrap ? (x + 1) % w : Mathf.Min(x + 1, w - 1);
				normals[y, x] = new Vector3(heights[y, x0] - heights[y, x1], 2f, heights[y0, x] - heights[y1, x]).normalized;
			}
		}
	}

	/// <summary>
	/// Wrap the angle to the -180 to 180 range.
	/// </summary>

	static public float WrapAngle (float angle)
	{
		while (angle > 180f) angle -= 360f;
		while (angle < -180f) angle += 360f;
		return angle;
	}
}
