using UnityEngine;

/// <summary>
/// Keeps track of how many terrains are currently active.
/// </summary>

[AddComponentMenu("Scripts/Terrain/Active (Counter)")]
public class ActiveTerrain : MonoBehaviour
{
	/// <summary>
	/// Number of currently active terrains.
	/// </summary>

	static public int count = 0;

	/// <summary>
	/// Only enabled terrain components count; disabling or destroying one takes it back off.
	/// </summary>
	void OnEnable () { ++count; }
	void OnDisable () { --count; }
}
