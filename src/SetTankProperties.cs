using UnityEngine;

[AddComponentMenu("Scripts/Player/Set Tank Colors")]
public class SetTankProperties : MonoBehaviour
{
	void Start ()
	{
		Profile p = Profile.GetPlayerProfile();
		
		// Without a player profile the tank keeps its prefab colors and faction.
		if (p != null)
		{
			p.SetTankColor();
			if (p.setFaction) p.SetFaction();
		}

		// We no longer need this component
		Destroy(this);
	}
}
