/*
 * Holds terrain generation settings and texture sets, exposes the last enabled instance, and turns
 * x,z positions into heights with ridged multifractal noise. At start it uploads each set's normal
 * map, and the first four sets' shininess and tiling, to global shader values.
 */
using UnityEngine;
using LibNoise;

[AddComponentMenu("Scripts/Terrain/Config")]
public class TerrainConfig : MonoBehaviour
{
	[System.Serializable]
	public class TextureSet
	{
		public Texture2D diffuseMap;
		public Texture2D normalMap;
		public float tiling;
		public float shininess;
		public Vector2 heightRange;
		public Vector2 slopeRange;
	}

	[System.Serializable]
	public class Placeable
	{
		public GameObject prefab;
		public float flattenRadius;
		public float rampRadius;
		public int maxCount = 10;
		public float spawnChance = 1f;
	}

	// Singleton variables
	static TerrainConfig mInstance = null;
	public static TerrainConfig Instance { get { return mInstance; } }

	public bool randomSeed = false;
	public int seed = 123654;
	public int size = 256;
	public Shader shader;
	public int octaves = 4;
	public float frequency = 2f;
	public float lacunarity = 6f;
	public float height = 15f;
	public float activeRange = 1f;

	RidgedMultifractal mNoise;
	public TextureSet[] textures;
	public Placeable[] placeables;

	void OnEnable ()
	{
		// Picks a seed between 0 and 1000000 before the noise is first built.
		if (randomSeed) seed = Mathf.RoundToInt(Random.value * 1000000f);
		mInstance = this;
	}

	void OnDisable () { mInstance = null; }

	public float GenerateHeight (float x, float z)
	{
		// The noise is built on the first call only, so later changes to seed, frequency, octaves
		// or lacunarity have no effect.
		if (mNoise == null)
		{
			mNoise = new RidgedMultifractal();
			mNoise.Seed = seed;
			// The default frequency of 2 becomes 2/256 = 0.0078125.
			mNoise.Frequency = frequency / 256f;
			mNoise.OctaveCount = octaves;
			mNoise.Lacunarity = lacunarity;
		}
		// Rescales the noise as 0.5 + 0.5v, so -1 maps to 0 and 1 maps to 1.
		return 0.5f + 0.5f * (float)mNoise.GetValue(x, 0, z);
	}

	public static void StartTerrain () { }

	// Upload the textures to the shader
	public void Start ()
	{
		if (textures == null || textures.Length == 0)
		{
			Debug.LogError("You need to specify at least one normal map");
			Destroy(this);
			return;
		}

		int index = 0;
		Color spec = Color.grey;
		Vector4 tiling = new Vector4(1,1,1,1);

		foreach (TextureSet s in textures)
		{
			Shader.SetGlobalTexture("_TerrainN" + index, s.normalMap);
			// Each of the first four sets fills one channel, and tiling is stored as a reciprocal,
			// so a tiling of 4 becomes 0.25.
			if (index == 0) { spec.r = s.shininess; tiling.x = 1f / s.tiling; }
			if (index == 1) { spec.g = s.shininess; tiling.y = 1f / s.tiling; }
			if (index == 2) { spec.b = s.shininess; tiling.z = 1f / s.tiling; }
			if (index == 3) { spec.a = s.shininess; tiling.w = 1f / s.tiling; }
			++index;
		}

		Shader.SetGlobalColor("_TerrainSpecular", spec);
		Shader.SetGlobalVector("_TerrainTiling", tiling);
	}
}
