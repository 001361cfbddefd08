/*
 * Radar sites register while enabled, and GetEffectOn sums their influence at a point: friendly
 * sites raise a factor from 1 and enemy sites lower it, clamped to 0 to 1.5.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Unit/Radar Site")]
public class RadarSite : MonoBehaviour
{
	public float range = 40f;
	Unit mUnit;
	
	static List<RadarSite> list = new List<RadarSite>();
	
	public int faction { get { return mUnit.faction; } }

	void OnEnable () { list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Start ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		if(mUnit == null)
		{
			Debug.LogError("Expected to find a Unit");
			Destroy(this);
		}
	}
	
	static public float GetEffectOn (Vector3 pos, int faction)
	{
		float factor = 1f;

		foreach(RadarSite site in list)
		{
			// For example, an enemy site with range 40 at distance 10 gives 0.75, which lowers the
			// factor to 0.25.
			float val = 1f - Mathf.Clamp01((Vector3.Distance(pos, site.transform.position) / site.range));
			
			if(site.faction != faction)
			{
				factor -= val;
			}
			else
			{
				factor += val;
			}
		}
		
		return Mathf.Clamp(factor, 0f, 1.5f);
	}
}
