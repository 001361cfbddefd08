/*
 * Manages one square tile of a procedural terrain grid that builds, hides and recycles itself
 * according to its distance from the nearest player. Each tile registers RangeCheck with
 * PlayerProximityManager. Inside the active range, the tile takes a pooled or new terrain object
 * and queues GenerateMap with WorkerThread, which fills the heightmap, splat weights and structure
 * list. Update then calls CreateTerrain once per frame until the data is in Unity's TerrainData
 * and the structures are instantiated. When no tile is still initializing, the tile links its four
 * neighbours, creating any that are missing, and LateUpdate hands those links to the Terrain.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Procedural terrain generator.
/// </summary>

[AddComponentMenu("Scripts/Terrain/Procedural")]
public class ProceduralTerrain : MonoBehaviour
{
	float[,] mHeightmap;
	float[,,] mSplatmap;	// Alpha maps for up to 4 terrain layers
	/// <summary>
	/// Creation stage: 0 idle, 1 while GenerateMap is queued, 2 while CreateTerrain is pending, and
	/// 3 once built and waiting for every other tile to finish.
	/// </summary>
	int mStage = 0;

	Vector2 mPos;
	Vector3 mMin, mMax, mSize;
	float mInvSize;
	int mTerrainSize;
	int mVertexSize;
	int mSplatSize;
	int mSplatLevels;

	bool mResetNeighbours = true;
	bool mNeighboursChanged = false;
	bool mTerrainIsBrandNew = false;

	public Vector2 pos { get { return mPos; } }
	public Vector3 min { get { return mMin; } }
	public Vector3 max { get { return mMax; } }
	public Vector3 size { get { return mSize; } }
	public int heightmapSize { get { return mVertexSize; } }
	public float[,] heightmapData { get { return mHeightmap; } }
	public Terrain terrain { get { return mTerrain; } }

	/// <summary>
	/// Grid coordinates. A tile placed by hand stays at 0,0, while GetTerrain sets these on the
	/// tiles it spawns.
	/// </summary>
	int mX = 0;
	int mY = 0;

	GameObject mTerrainGO;
	Terrain mTerrain;
	RandomGenerator mRand;
	static float[,] mMiniHeightmap;
	static Vector3[,] mMiniNormalmap;

	/// <summary>
	/// The distance thresholds widen in order, so a tile near one boundary does not switch state on
	/// every poll; Start scales the first two by the config.
	/// </summary>
	float mActiveRange = 270f;
	float mInactiveRange = 320f;
	float mDestroyRange = 430f;
	float mFreeMemRange = 700f;

	// Structures that fall within the range of this terrain
	List<PlacementTree.Entry> mMyPlaceables;
	ProceduralTerrain[] mNeighbours = new ProceduralTerrain[4];

	/// <summary>
	/// Structures that are to be placed on the map (such as radar bases).
	/// </summary>

	static List<PlacementTree.Entry> mPlaceables = null;

	/// <summary>
	/// Pool of stripped, inactive terrain objects shared by every tile.
	/// </summary>
	static List<GameObject> mUnused = new List<GameObject>();
	public static List<ProceduralTerrain> list = new List<ProceduralTerrain>();
	/// <summary>
	/// Number of tiles that have started creation but have not yet finished CreateTerrain.
	/// </summary>
	static int mInitializing = 0;
	public static bool finishedInitializing { get { return mInitializing == 0 && ActiveTerrain.count > 0; } } 

	void OnEnable ()
	{
		list.Add(this);
		PlayerProximityManager.AddListener(transform, RangeCheck);
	}

	void OnDisable ()
	{
		list.Remove(this);
		PlayerProximityManager.RemoveListener(RangeCheck);
	}

	void Start ()
	{
		if (TerrainConfig.Instance == null)
		{
			Debug.LogError("Terrain config is missing!");
			Destroy(this);
		}
		else if (GameConfig.Instance == null)
		{
			Debug.LogError("Game config is missing!");
			Destroy(this);
		}
		else
		{
			TerrainConfig config = TerrainConfig.Instance;

			mActiveRange *= config.activeRange;
			mInactiveRange *= config.activeRange;
			// With an activeRange of 2, the ranges become 540 and 640, then destroy becomes
			// max(800, 430) = 800 and free-memory becomes max(1000, 700) = 1000, so each threshold
			// stays at least 25% past the one before it.
			mDestroyRange = Mathf.Max(mInactiveRange * 1.25f, mDestroyRange);
			mFreeMemRange = Mathf.Max(mDestroyRange * 1.25f, mFreeMemRange);

			mSize = new Vector3(config.size, config.height, config.size);
			mInvSize = 1f / config.size;

			mVertexSize = config.size + 1;
			// A size of 256 gives 257 height vertices and 64 splat texels per side.
			mSplatSize = config.size >> 2;
			mSplatLevels = config.textures.Length;

			// The transform marks the tile centre; min and max are its corners, and pos is the
			// centre on the ground plane.
			mMin = transform.position;
			mPos.x = mMin.x;
			mPos.y = mMin.z;
			mMin.x -= mSize.x * 0.5f;
			mMin.z -= mSize.z * 0.5f;
			mMax = mMin + mSize;

			uint seed = (uint)config.seed;
			// Mixes the corner x and z (with z shifted 16 bits) into the configured seed, so the
			// tile's random sequence depends on both the seed and where the tile sits.
			seed ^= (uint)(ToolsUI.EncodeFloatToInt(mMin.x) | (ToolsUI.EncodeFloatToInt(mMin.z) << 16));
			mRand = new RandomGenerator(seed);
		}
	}

	void Update ()
	{
		if (mStage == 2)
		{
			// A brand-new TerrainData takes three calls (create it, then add the collider and
			// textures, then upload the data and structures); a reused object that already has
			// data takes one.
			if (CreateTerrain())
			{
				--mInitializing;
				mStage = 3;
				// Structures were instantiated inactive, so they appear only once the whole tile
				// is ready.
				foreach (Transform child in mTerrainGO.transform) child.gameObject.SetActive(true);
			}
		}
		else if (mStage == 3 && mInitializing == 0)
		{
			mStage = 0;
		}

		// GetTerrain creates any missing neighbour, so the grid grows outward from active tiles,
		// and each new tile then waits for its own range check.
		if (mStage == 0 && mTerrain != null && mResetNeighbours)
		{
			SetNeighbour(0, GetTerrain(mX - 1, mY, true), true);
			SetNeighbour(1, GetTerrain(mX + 1, mY, true), true);
			SetNeighbour(2, GetTerrain(mX, mY - 1, true), true);
			SetNeighbour(3, GetTerrain(mX, mY + 1, true), true);
			mResetNeighbours = false;
			mNeighboursChanged = true;
		}
	}

	void LateUpdate ()
	{
		if (mStage == 0 && mNeighboursChanged && mTerrain != null)
		{
			mNeighboursChanged = false;
			// Unity takes neighbours as left, top, right, bottom, which are slots 0 (x-1), 3
			// (y+1), 1 (x+1) and 2 (y-1).
			mTerrain.SetNeighbors(GetNeighbour(0), GetNeighbour(3), GetNeighbour(1), GetNeighbour(2));
			mTerrain.Flush();
		}
	}

	float RangeCheck (float distance)
	{
		// The return value is the delay before the next poll, so a tile in the middle of creation
		// is checked every 0.2 s and an idle one every 0.5 s.
		if (mStage != 0) return 0.2f;

		if (distance < mActiveRange)
		{
			if (mTerrainGO == null)
			{
				// Counted before creation starts, so finishedInitializing stays false until
				// CreateTerrain completes.
				++mInitializing;
				StartTerrainCreation();
			}
			else if (!mTerrainGO.activeSelf)
			{
				Transform trans = mTerrainGO.transform;
				trans.gameObject.SetActive(true);

				for (int i = 0; i < trans.childCount; ++i)
				{
					GameObject child = trans.GetChild(i).gameObject;
					child.SetActive(true);
				}

				// Force a neighbour check
				mResetNeighbours = true;
			}
		}
		else if (mTerrainGO != null)
		{
			// Free the generated data
			if (distance > mFreeMemRange)
			{
				// Beyond this range the generated data is dropped and the next creation
				// regenerates it. Between the destroy and free-memory ranges the data is kept, so
				// StartTerrainCreation can skip straight to stage 2.
				mHeightmap = null;
				mMyPlaceables = null;
			}

			// Recycle this terrain
			if (distance > mDestroyRange)
			{
				if (mTerrainGO != null)
				{
					Transform t = mTerrainGO.transform;
					// The structures are destroyed here; CreateTerrain instantiates them again
					// from the kept placement list.
					for (int i = t.childCount; i > 0; )
					{
						
						GameObject child = t.GetChild(--i).gameObject;
						Destroy(child);
					}

					mTerrainGO.SetActive(false);
					// Detached from this tile before it joins the shared pool, because any tile
					// may take it next.
					mTerrainGO.transform.parent = transform.parent;
					mUnused.Add(mTerrainGO);
					mTerrainGO.name = "_Unused Terrain";
					mTerrainGO = null;
					mTerrain = null;
				}
			}
			else if (distance > mInactiveRange && mTerrainGO.activeSelf)
			{
				mTerrainGO.SetActive(false);
			}
		}
		return 0.5f;
	}

	/// <summary>
	/// Initiate the map creation process.
	/// </summary>

	void StartTerrainCreation ()
	{
		++mStage;

		// Destroyed pool objects compare equal to null in Unity, so they are purged before one is
		// taken.
		for (int i = mUnused.Count; i > 0; )
		{
			if (mUnused[--i] == null) mUnused.RemoveAt(i);
		}

		if (mUnused.Count > 0)
		{
			mTerrainGO = mUnused[mUnused.Count - 1];
			mUnused.RemoveAt(mUnused.Count - 1);
			mTerrainGO.name = "Terrain";
			mTerrainGO.transform.parent = transform;
			mTerrainGO.transform.position = mMin;
			mTerrain = mTerrainGO.GetComponent<Terrain>();
		}
		else
		{
			mTerrainGO = new GameObject("Terrain");
			mTerrainGO.layer = gameObject.layer;
			mTerrainGO.transform.parent = transform;
			mTerrainGO.transform.position = mMin;
			mTerrainGO.isStatic = true;
			mTerrain = mTerrainGO.AddComponent<Terrain>();
			mTerrainGO.AddComponent<ActiveTerrain>();
		}

		if (mHeightmap != null)
		{
			mStage = 2;
		}
		else
		{
			// If there is no static list of placeable objects, create one
			if (mPlaceables == null)
			{
				// Built once, by the first tile to generate and with that tile's random sequence,
				// then shared by all tiles. Each placeable yields up to maxCount entries, and each
				// entry must pass a spawnChance roll.
				mPlaceables = new List<PlacementTree.Entry>();

				foreach (TerrainConfig.Placeable p in TerrainConfig.Instance.placeables)
				{
					if (p.prefab == null) continue;

					Vector3 local = ToolsUI.CalculateLocalBounds(p.prefab.transform).size;
					// The footprint is the larger of the flattened diameter and the prefab's x/z
					// bounds; for example, flatten 5 and ramp 3 give 16, which beats bounds of 10
					// by 12.
					float pSize = Mathf.Max((p.flattenRadius + p.rampRadius) * 2f, Mathf.Max(local.x, local.z));

					for (int i = 0; i < p.maxCount; ++i)
					{
						if (p.spawnChance < 1f && mRand.GenerateFloat() > p.spawnChance) continue;

						PlacementTree.Entry e = new PlacementTree.Entry();
						e.prefab	= p.prefab;
						e.flat		= p.flattenRadius;
						e.ramp		= p.rampRadius;
						e.size		= pSize;
						mPlaceables.Add(e);
					}
				}
			}

			// Adding to a threaded queue of sorts
			WorkerThread.Add(GenerateMap);
		}
	}

	bool GenerateMap ()
	{
		TerrainConfig config = TerrainConfig.Instance;
		mHeightmap = new float[mVertexSize, mVertexSize];

		for (int y = 0; y < mVertexSize; ++y)
		{
			for (int x = 0; x < mVertexSize; ++x)
			{
				// Indexed as [row, column], as SetHeights expects, with one vertex per world unit
				// starting from the tile's corner.
				mHeightmap[y, x] = config.GenerateHeight(x + mMin.x, y + mMin.z);
			}
		}

		// Repeat the exact same operation for the splat maps
		int max = mVertexSize - 1;
		// The mini map covers the splat grid plus a one-sample border on each side, spaced
		// size/(splatSize-1) apart (for example 256/63 ≈ 4.06 units), so edge texels still have
		// neighbours for the normals.
		float invSplatSize = 1f / (mSplatSize - 1);
		int realSplatSize = mSplatSize + 2;

		// Create a heightmap for the slope get assessment purposes
		if (mMiniHeightmap == null) mMiniHeightmap = new float[realSplatSize, realSplatSize];

		for (int y = 0; y < realSplatSize; ++y)
		{
			float yf = mMin.z + (y - 1) * invSplatSize * max;

			for (int x = 0; x < realSplatSize; ++x)
			{
				float xf = mMin.x + (x - 1) * invSplatSize * max;
				mMiniHeightmap[y, x] = config.GenerateHeight(xf, yf);
			}
		}

		// Normalmap is used for slope calculations
		if (mMiniNormalmap == null)
			mMiniNormalmap = new Vector3[realSplatSize, realSplatSize];
		ToolsUI.HeightMapToNormals(mMiniHeightmap, mMiniNormalmap, false);
		mSplatmap = new float[mSplatSize, mSplatSize, mSplatLevels];

		// Create splat maps
		{
			float f;

			for (int y = 0; y < mSplatSize; ++y)
			{
				int ry = y + 1;

				for (int x = 0; x < mSplatSize; ++x)
				{
					int rx = x + 1;

					float height = mMiniHeightmap[rx, ry];
					float summed = 0f;
					// Layers are filled from last to first. Each layer takes its weight from the
					// share left by the layers filled before it, and layer 0 gets the remainder;
					// with two layers and f = 0.7, layer 1 gets 0.7 and layer 0 gets 0.3.
					int i = config.textures.Length;

					while (i > 0)
					{
						TerrainConfig.TextureSet tex = config.textures[--i];

						// A zero height range turns the layer fully on at or above heightRange.x.
						float range = Mathf.Clamp01(tex.heightRange.y - tex.heightRange.x);
						if (range > 0f)
						{
							f = Mathf.Clamp01((height - tex.heightRange.x) / range);
						}
						else
						{
							f = (height < tex.heightRange.x) ? 0f : 1f;
						}

						// Dither based on slope
						float angle = Vector3.Angle(Vector3.up, mMiniNormalmap[rx, ry]);

						// The weight ramps from 0 at slopeRange.x degrees to full at slopeRange.y;
						// with no range, any slope below slopeRange.x removes the layer.
						range = tex.slopeRange.y - tex.slopeRange.x;
						if (range > 0f)
						{
							f *= Mathf.Clamp01((angle - tex.slopeRange.x) / range);
						}
						else if (angle < tex.slopeRange.x)
						{
							f = 0f;
						}

						if (i > 0)
						{
							mSplatmap[x, y, i] = (1f - summed) * f;
							summed = Mathf.Clamp01(summed + f);
						}
						else
						{
							mSplatmap[x, y, i] = (1f - summed);
						}
					}
				}
			}
		}

		// Create the placement tree and all placeable entries that fall within it
		if (mPlaceables.Count > 0)
		{
			PlacementTree tree = new PlacementTree();
			PlacementTree.seed = mRand.GenerateUint();

			// Create a quad within which we'll be placing objects
			tree.min.x = mMin.x;
			tree.min.y = mMin.z;
			tree.max.x = mMax.x;
			tree.max.y = mMax.z;

			// Divide the tree
			tree.Partition(4f, 4f);

			// Add all entries
			if (mMyPlaceables == null)
			{
				mMyPlaceables = new List<PlacementTree.Entry>();
			}
			else
			{
				mMyPlaceables.Clear();
			}

			foreach (PlacementTree.Entry e in mPlaceables)
			{
				tree.Add(e.prefab, e.size, e.flat, e.ramp);
			}

			// Collect all placeable objects within the bounds into a list
			tree.Collect(mMyPlaceables);

			// Flatten the terrain as necessary
			foreach (PlacementTree.Entry e in mMyPlaceables)
			{
				// Flattening edits mHeightmap before CreateTerrain uploads it, so structures sit
				// on the shaped ground.
				FlattenTerrain op = new FlattenTerrain(e.pos, e.flat, e.ramp);
				op.Execute(this);
			}
		}

		mStage = 2;
		// Set again so the neighbours are relinked once this new data becomes a terrain.
		mResetNeighbours = true;
		return false;
	}

	/// <summary>
	/// Create the terrain now that the height map is ready.
	/// </summary>

	bool CreateTerrain ()
	{
		if (mTerrain.terrainData == null)
		{
			mTerrainIsBrandNew = true;
			mTerrain.terrainData = new TerrainData();
			mTerrain.terrainData.heightmapResolution = mVertexSize;
			mTerrain.terrainData.alphamapResolution = mSplatSize;
			mTerrain.terrainData.SetDetailResolution(0, 16);
			mTerrain.terrainData.size = mSize;
			return false;
		}
		else
		{
			mTerrain.terrainData.SetHeights(0, 0, mHeightmap);

			if (mTerrainIsBrandNew)
			{
				mTerrainIsBrandNew = false;
				TerrainCollider tc = mTerrainGO.AddComponent<TerrainCollider>();
				tc.terrainData = mTerrain.terrainData;

				TerrainConfig config = TerrainConfig.Instance;

				if (config.textures != null && config.textures.Length > 0)
				{
					SplatPrototype[] sp = new SplatPrototype[config.textures.Length];
					uint index = 0;

					foreach (TerrainConfig.TextureSet tex in config.textures)
					{
						SplatPrototype p0 = new SplatPrototype();
						p0.texture = tex.diffuseMap;
						p0.tileSize = new Vector2(tex.tiling, tex.tiling);
						sp[index++] = p0;
					}

					mTerrain.terrainData.splatPrototypes = sp;
				}
				return false;
			}
			else
			{
				mTerrain.terrainData.SetAlphamaps(0, 0, mSplatmap);

				// Create structures
				Transform t = mTerrainGO.transform;

				// Without placeables the terrain has no list of its own, and no structures
				if (mMyPlaceables != null) foreach (PlacementTree.Entry e in mMyPlaceables)
				{
					Vector3 pos = new Vector3(e.pos.x, 0f, e.pos.y);

					// Sample the height at that position
					pos.y = SampleHeight(pos.x, pos.z);

					// Placements with almost no flattening and a dynamic rigidbody start 3 units
					// above the sampled height.
					if (e.flat < 1f)
					{
						if (e.prefab.rigidbody != null && !e.prefab.rigidbody.isKinematic)
						{
							pos.y += 3f;
						}
					}

					Quaternion rot = Quaternion.Euler(0f, mRand.GenerateFloat() * 360f, 0f);

					GameObject go = Object.Instantiate(e.prefab, pos, rot) as GameObject;
					go.SetActive(false);
					go.name = e.prefab.name;
					go.transform.parent = t;
				}
				return true;
			}
		}
	}

	/// <summary>
	/// Determine if the specified point is within bounds.
	/// </summary>

	public bool Contains (float x, float z)
	{
		// Edges count as inside, so a point on a shared border is contained by both tiles.
		if (x < mMin.x || z < mMin.z || x > mMax.x || z > mMax.z)
			return false;
		return true;
	}

	/// <summary>
	/// Sample the height at the specified world position.
	/// </summary>

	public float SampleHeight (float x, float z)
	{
		x -= mMin.x;
		z -= mMin.z;
		// Converts the position to a 0 to 1 fraction across the tile (the centre gives 0.5 on both
		// axes) before scaling the interpolated height by the terrain height. The method reads
		// mHeightmap, so it needs data that has not been freed.
		x *= mInvSize;
		z *= mInvSize;
		return mMin.y + mSize.y * Interpolation.BilinearClamp(mHeightmap, mVertexSize, mVertexSize, x, z);
	}

	/// <summary>
	/// Get the specified terrain. If it doesn't exist, it will be created.
	/// </summary>

	ProceduralTerrain GetTerrain (int x, int y, bool createIfMissing)
	{
		foreach (ProceduralTerrain tc in list)
		{
			if (tc.mX == x && tc.mY == y) return tc;
		}

		if (createIfMissing)
		{
			GameObject go = new GameObject("Procedural Terrain " + x + " " + y);
			go.layer = gameObject.layer;

			Transform t = go.transform;
			// Placed at the grid coordinates times the tile size, which Start treats as the tile
			// centre.
			t.position = new Vector3(x * mSize.x, 0f, y * mSize.z);
			t.parent = transform.parent;

			ProceduralTerrain tc = go.AddComponent<ProceduralTerrain>();
			tc.mX = x;
			tc.mY = y;
			return tc;
		}
		return null;
	}

	/// <summary>
	/// Get the specified neighbour index terrain.
	/// </summary>

	Terrain GetNeighbour (int index)
	{
		ProceduralTerrain tc = mNeighbours[index];
		return (tc == null) ? null : tc.mTerrain;
	}

	/// <summary>
	/// Set the specified neighbour index terrain.
	/// </summary>

	void SetNeighbour (int index, ProceduralTerrain tc, bool twoSided)
	{
		mNeighbours[index] = tc;

		// Assign this terrain to the other side as well
		if (twoSided && tc != null)
		{
			// Mirrors the slot so the other tile sees this one on its opposite side: left and
			// right swap, and so do the two y neighbours.
			if (index == 0)			index = 1;
			else if (index == 1)	index = 0;
			else if (index == 2)	index = 3;
			else if (index == 3)	index = 2;
			tc.SetNeighbour(index, this, false);
			// Flags the other tile so its LateUpdate passes the new link to its Terrain.
			tc.mNeighboursChanged = true;
		}
	}
}
