using UnityEngine;

[AddComponentMenu("Scripts/Terrain/Tools")]
public class TerrainTools : MonoBehaviour
{
	// Get the height randomly produced by the prodecural terrain directly
	public static float SampleHeight (Vector3 pos)
	{
		// Falls back to pos.y when no terrain covers the point.
		ProceduralTerrain pt = GetTerrainUnder(pos);
		return (pt != null) ? pt.SampleHeight(pos.x, pos.z) : pos.y;
	}

	// Gets the terrain under the specified position, if found
	public static ProceduralTerrain GetTerrainUnder (Vector3 pos)
	{
		// Where terrains overlap, the first match in the list wins.
		foreach (ProceduralTerrain ter in ProceduralTerrain.list)
		{
			if (ter.Contains(pos.x, pos.z))
			{
				return ter;
			}
		}
		return null;
	}

	// Fills the terrain with the specified height data array
	public static void FillTerrain (Terrain terrain, float[] data, int size)
	{
		// Data is row-major with z as the row, and must hold at least size*size values. SetHeights
		// expects [row, column], hence ter[z,x].
		float[,] ter = new float[size, size];

		for (int z = 0; z < size; ++z)
		for (int x = 0; x < size; ++x)
			ter[z,x] = data[x + z * size];

		terrain.terrainData.heightmapResolution = size;
		terrain.terrainData.SetHeights(0, 0, ter);
	}

	// Fills the texture with the specified data array
	public static void FillTexture (Texture2D tex, float[] data, int width, int height)
	{
		for (int z = 0, zcount = tex.height; z < zcount; ++z)
		{
			float y = (float)z / (zcount - 1);

			for (int x = 0, xcount = tex.width; x < xcount; ++x)
			{
				float mx = (float)x / (xcount - 1);
				float val = Interpolation.HermiteClamp(data, width, height, mx, y);
				tex.SetPixel(x, z, new Color(val, val, val, 1f));
			}
		}
		tex.Apply();
	}

	/// <summary>
	/// Receives a position and the current height, and returns the new height.
	/// </summary>
	public delegate float ModifierFunction (Vector2 pos, float height);

	// Executes the specified operation over terrain within the specified range.
	// Position is relative to the terrain's minimum.
	// Returns the number of pixels modified.

	public static int PerformOperation (Vector2 pos, Vector2 size, ModifierFunction func)
	{
		// Coarse XZ overlap test: pos.y and size.y are world Z. Terrains wholly outside the
		// rectangle are skipped; touching edges still count.
		Vector2 max = pos + size;
		int count = 0;

		foreach (ProceduralTerrain pt in ProceduralTerrain.list)
		{
			Vector3 tsMin = pt.min;
			Vector3 tsMax = tsMin + pt.size;
			if (max.x < tsMin.x) continue;
			if (max.y < tsMin.z) continue;
			if (pos.x > tsMax.x) continue;
			if (pos.y > tsMax.z) continue;
			count += PerformOperation(pt, pos, size, func);
		}
		return count;
	}

	public static int PerformOperation (ProceduralTerrain ter, Vector2 pos, Vector2 size, ModifierFunction func)
	{
		float[,] htData = ter.heightmapData;
		int htSize = ter.heightmapSize;
		Vector2 min = new Vector2(ter.min.x, ter.min.z);
		// Heightmap samples per world unit: 256 samples over 512 units give 0.5.
		Vector2 scale = new Vector2(htSize / ter.size.x, htSize / ter.size.z);
		// Makes pos terrain-local before it is turned into sample indices.
		pos -= min;

		int sx = Mathf.RoundToInt(pos.x * scale.x);
		int sz = Mathf.RoundToInt(pos.y * scale.y);
		int ex = Mathf.RoundToInt((pos.x + size.x) * scale.x);
		int ez = Mathf.RoundToInt((pos.y + size.y) * scale.y);

		if (sx < 0) sx = 0;
		if (ex > htSize) ex = htSize;

		if (sz < 0) sz = 0;
		if (ez > htSize) ez = htSize;

		int count = 0;

		// Edits heightmapData in place over [sx,ex) by [sz,ez); the count returned is the number
		// of samples passed to func.
		for (int z = sz; z < ez; ++z)
		{
			for (int x = sx; x < ex; ++x)
			{
				++count;
				Vector2 tp = new Vector2(x, z);
				htData[z,x] = func(min + tp, htData[z,x]);
			}
		}
		return count;
	}
}
