/*
 * Instantiates each listed prefab once per name for the whole run, marks every transform in the
 * clone to survive scene loads, then destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Managers/Static Initializer")]
public class StaticInitializer : MonoBehaviour
{
	/// <summary>
	/// Because this list is static, names persist across level loads, and a later prefab with an
	/// already-seen name is skipped.
	/// </summary>
	static List<string> mInitialized = new List<string>();

	public GameObject[] prefabs;

	// This is only called once when the level loads
	void Awake ()
	{
		if (prefabs != null)
		{
			for (int i = 0; i < prefabs.Length; ++i)
			{
				GameObject go = prefabs[i];

				if (!mInitialized.Contains(go.name))
				{
					mInitialized.Add(go.name);
					
					GameObject clone = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
					clone.name = go.name;

					Transform[] children = clone.GetComponentsInChildren<Transform>(true);
					
					foreach (Transform tr in children)
					{
						DontDestroyOnLoad(tr.gameObject);
					}
				}
			}
		}

		Destroy(gameObject);
	}
}
