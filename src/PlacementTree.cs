using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places structures at seeded random spots within the quad (min, max) so that they don't overlap.
/// </summary>

public class PlacementTree
{
	public class Entry
	{
		public GameObject prefab;
		public float flat;
		public float ramp;
		public float size;
		public Vector2 pos;
	}

	/// <summary>
	/// Seed of the next tree's placement. Set it before adding entries.
	/// </summary>

	static public uint seed = 0;

	public Vector2 min;
	public Vector2 max;

	Vector2 mCell = Vector2.one;
	RandomGenerator mRand;
	List<Entry> mEntries = new List<Entry>();

	/// <summary>
	/// Divide the quad into cells of the specified size. Structures are placed on cell corners, kept within the quad.
	/// </summary>

	public void Partition (float x, float y) { mCell = new Vector2(x, y); }

	/// <summary>
	/// Try a few random spots for the structure and keep the first one that overlaps nothing. A structure that doesn't fit is left out.
	/// </summary>

	public void Add (GameObject prefab, float size, float flat, float ramp)
	{
		if (mRand == null) mRand = new RandomGenerator(seed);
		float half = size * 0.5f;

		for (int i = 0; i < 10; ++i)
		{
			Vector2 pos = new Vector2(Mathf.Lerp(min.x + half, max.x - half, mRand.GenerateFloat()),
				Mathf.Lerp(min.y + half, max.y - half, mRand.GenerateFloat()));
			pos.x = Mathf.Clamp(Mathf.Round(pos.x / mCell.x) * mCell.x, min.x + half, max.x - half);
			pos.y = Mathf.Clamp(Mathf.Round(pos.y / mCell.y) * mCell.y, min.y + half, max.y - half);
			bool free = true;
			foreach (Entry e in mEntries) if ((e.pos - pos).magnitude < e.size * 0.5f + half) { free = false; break; }

			if (free)
			{
				Entry ent = new Entry();
				ent.prefab = prefab;
				ent.size = size;
				ent.flat = flat;
				ent.ramp = ramp;
				ent.pos = pos;
				mEntries.Add(ent);
				return;
			}
		}
	}

	/// <summary>
	/// Add all placed structures to the list.
	/// </summary>

	public void Collect (List<Entry> list) { list.AddRange(mEntries); }
}
