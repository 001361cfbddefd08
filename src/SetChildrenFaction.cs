/*
 * Gives every Unit here and in the children this faction once at start, then removes itself.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Unit/Set Children Faction")]
public class SetChildrenFaction : MonoBehaviour
{
	public int faction = -1;

	void Start ()
	{
		Unit[] ch = GetComponentsInChildren<Unit>();
		foreach (Unit unit in ch) unit.faction = faction;
		Destroy(this);
	}
}
