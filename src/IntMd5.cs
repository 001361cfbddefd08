/*
 * Stores an int together with a hash that core.MD5 makes from the value joined to hashKey. Get
 * checks the hash and calls Kick when the value was changed without Set.
 */
using UnityEngine;

public class IntMd5
{
	private int value = 0;
	private string hash;
	private string hashKey;
	
	public int Get()
	{
		if (hash != GetHash(value)){
			Debug.LogError("Value Freeze detected! Time.time: " + Time.time);
			GalderoStyleAntiSpeedHack.Kick();
		}
		
		return value;
	}
	
	public int GetUnsafe()
	{
		return value;
	}
	
	public void Set(int v)
	{
		value = v;
		hash = GetHash(v);
	}
	
	public void Set(float float_v)
	{
		// The cast truncates toward zero, so 3.9 gives 3 and -3.9 gives -3.
		value = (int)float_v;
		hash = GetHash((int)float_v);
	}
	
	/// <summary>
	/// Must run before Get if Set was never called, because hash starts out null.
	/// </summary>
	public void Init()
	{
		hash = GetHash(value);
	}
	
	private string GetHash(int _value)
	{
        return core.MD5(_value + hashKey);
	}
}
