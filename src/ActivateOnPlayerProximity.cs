using UnityEngine;

/// <summary>
/// Activates or deactivates the object when the player gets close to it, instead of just having it blink in.
/// </summary>

[AddComponentMenu("Scripts/Unit/Activate On Player Proximity")]
public class ActivateOnPlayerProximity : MonoBehaviour
{
	public float distance = 100f;

	void Start ()
	{
		// With a TerrainConfig, distance is scaled by its activeRange.
		TerrainConfig tc = TerrainConfig.Instance;
		if (tc != null)
			distance *= tc.activeRange;

		PlayerProximityManager.AddListener(transform, OnPlayerProximity);
	}
	
	void OnDestroy ()
	{
		PlayerProximityManager.RemoveListener(OnPlayerProximity);
	}
	
	float OnPlayerProximity (float distanceToPlayer)
	{
		// On below distance, off only beyond 1.1 times it; with 100, on under 100, off past 110.
		// The gap stops toggling at the edge.
		if (distanceToPlayer < distance)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		}
		else if (distanceToPlayer > distance * 1.1f)
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
		return 0.25f;
	}
}
