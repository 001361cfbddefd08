/// <summary>
/// Small and fast pseudo-random number generator. The same seed always gives the same sequence.
/// </summary>

public class RandomGenerator
{
	uint mSeed;

	public RandomGenerator () : this((uint)System.DateTime.Now.Ticks) { }
	public RandomGenerator (uint seed) { mSeed = seed; }

	/// <summary>
	/// Next 32-bit value (a linear congruential step with its high bits folded down).
	/// </summary>

	public uint GenerateUint ()
	{
		mSeed = mSeed * 1664525u + 1013904223u;
		return mSeed ^ (mSeed >> 16);
	}

	/// <summary>
	/// Value in the 0 to 1 range.
	/// </summary>

	public float GenerateFloat () { return (GenerateUint() >> 8) * (1f / 16777215f); }

	/// <summary>
	/// Value in the -1 to 1 range.
	/// </summary>

	public float GenerateRangeFloat () { return GenerateFloat() * 2f - 1f; }
}
