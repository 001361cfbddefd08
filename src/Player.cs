using UnityEngine;

/// <summary>
/// Marks the player: while enabled, its transform is what terrain and proximity activation measure distance from.
/// </summary>

[AddComponentMenu("Scripts/Player/Player")]
public class Player : MonoBehaviour
{
	void OnEnable () { PlayerProximityManager.AddPlayer(transform); }
	void OnDisable () { PlayerProximityManager.RemovePlayer(transform); }
}
