using UnityEngine;

/// <summary>
/// Interpolation helpers. The sampling functions take x and y in the 0 to 1 range and clamp them.
/// </summary>

public static class Interpolation
{
	static public Vector3 Linear (Vector3 from, Vector3 to, float factor) { return from + (to - from) * factor; }
	static public Quaternion Linear (Quaternion from, Quaternion to, float factor) { return Quaternion.Lerp(from, to, factor); }

	/// <summary>
	/// Bilinear sample of a [y, x] array.
	/// </summary>

	static public float BilinearClamp (float[,] data, int width, int height, float x, float y)
	{
		x = Mathf.Clamp01(x) * (width - 1);
		y = Mathf.Clamp01(y) * (height - 1);
		int x0 = Mathf.Min((int)x, width - 2);
		int y0 = Mathf.Min((int)y, height - 2);
		x -= x0;
		y -= y0;
		return Mathf.Lerp(Mathf.Lerp(data[y0, x0], data[y0, x0 + 1], x), Mathf.Lerp(data[y0 + 1, x0], data[y0 + 1, x0 + 1], x), y);
	}

	/// <summary>
	/// Sample of a row-major array (index x + y * width) blended with the Hermite curve 3t^2 - 2t^3.
	/// </summary>

	static public float HermiteClamp (float[] data, int width, int height, float x, float y)
	{
		x = Mathf.Clamp01(x) * (width - 1);
		y = Mathf.Clamp01(y) * (height - 1);
		int x0 = Mathf.Min((int)x, width - 2);
		int y0 = Mathf.Min((int)y, height - 2);
		x -= x0;
		y -= y0;
		x = x * x * (3f - 2f * x);
		y = y * y * (3f - 2f * y);
		int i = x0 + y0 * width;
		return Mathf.Lerp(Mathf.Lerp(data[i], data[i + 1], x), Mathf.Lerp(data[i + width], data[i + width + 1], x), y);
	}
}
