using UnityEngine;

/// <summary>
/// Attach this script to an object that has children, and it will activate only one of those children.
/// It's useful for randomizing encounters.
/// </summary>

[AddComponentMenu("Scripts/Game/Activate Random")]
public class ActivateRandom : MonoBehaviour
{
	public GameObject[] presets;
	public GameObject activePreset;

	/// <summary>
	/// Activate only one of the presets.
	/// If no presets were specified, activate a random child instead.
	/// </summary>

	void Start ()
	{
		if (presets == null || presets.Length == 0)
		{
			int childCount = gameObject.transform.childCount;

			if (childCount > 0)
			{
				presets = new GameObject[childCount];

				for (int i = 0; i < childCount; i++)
				{
					presets[i] = gameObject.transform.GetChild(i).gameObject;
				}
			}
		}

		if (presets.Length > 0)
		{
			// Rounding gives the first and last presets half the odds of the others: with 3, 25%,
			// 50%, 25%.
			int index = Mathf.RoundToInt((presets.Length-1) * Random.value);

			// A preset set in the Inspector wins over the random pick.
			if (activePreset == null)
			{
				activePreset = presets[index];
			}

			foreach (GameObject go in presets)
			{
				if (go != activePreset) go.SetActive(false);
			}
		}

		if (activePreset != null) activePreset.SetActive(true);
	}
}
