using UnityEngine;

/// <summary>
/// Flattens the terrain to the height found at the position within the flat radius, and blends it back into the original heights over the ramp.
/// </summary>

public class FlattenTerrain
{
	Vector2 mPos;
	float mFlat;
	float mRamp;
	float mHeight;

	public FlattenTerrain (Vector2 pos, float flat, float ramp)
	{
		mPos = pos;
		mFlat = flat;
		mRamp = ramp;
	}

	public void Execute (ProceduralTerrain ter)
	{
		// Heightmap values are in the 0 to 1 range
		mHeight = (ter.SampleHeight(mPos.x, mPos.y) - ter.min.y) / ter.size.y;
		float r = mFlat + mRamp;
		TerrainTools.PerformOperation(ter, new Vector2(mPos.x - r, mPos.y - r), new Vector2(r * 2f, r * 2f), Modify);
	}

	float Modify (Vector2 pos, float height)
	{
		float d = Vector2.Distance(pos, mPos) - mFlat;
		if (d <= 0f) return mHeight;
		return (mRamp > 0f) ? Mathf.Lerp(mHeight, height, d / mRamp) : height;
	}
}
