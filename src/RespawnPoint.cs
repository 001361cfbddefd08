/*
 * Respawn points register while enabled, take their faction from their Unit and tint their lights
 * in the faction colour. They also call Regenerate on a unit of the same faction standing in their
 * trigger. FindClosest lets respawning pick the nearest point of a faction, and faction -1 covers
 * points without a Unit.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Respawn/Point")]
public class RespawnPoint : MonoBehaviour
{
	public Transform respawnNode;
	
	static List<RespawnPoint> mList = new List<RespawnPoint>();
	Unit mUnit;
	Light[] mLights;
	ParticleEmitter[] mEmitters;
	ParticleRenderer[] mPRen;
	
	GameObject mRegenObject;
	Unit mRegenUnit;
	
	// Finds the closest respawn point for the specified faction
	static public RespawnPoint FindClosest(Vector3 pos, int desiredFaction)
	{
		// Distances are compared squared, so only points within about 316 units (the square root
		// of 100000) can be found.
		float minDist = 100000f;
		RespawnPoint retVal = null;

		foreach(RespawnPoint rp in mList)
			if(rp.faction == desiredFaction)
			{
				float dist = (rp.transform.position - pos).sqrMagnitude;
				if(dist < minDist)
				{
					minDist = dist;
					retVal = rp;
				}
			}
		return retVal;
	}

	public Vector3 respawnPos { get { return respawnNode != null ? respawnNode.position : transform.position; } }
	
	public int faction
	{
		get { return mUnit == null ? -1 : mUnit.faction; }
		set { if(mUnit != null) mUnit.faction = value; }
	}

	void OnEnable () { mList.Add(this); }
	void OnDisable () { mList.Remove(this); }
	
	void Start ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		mLights = GetComponentsInChildren<Light>(true);
		mEmitters = GetComponentsInChildren<ParticleEmitter>(true);
		mPRen = GetComponentsInChildren<ParticleRenderer>(true);
	}

	void Update ()
	{
		Color color = GameConfig.Instance.GetFactionColor(faction).main;
		UpdateLights(color);

		if(mRegenObject != null && mRegenUnit != null && faction == mRegenUnit.faction)
		{
			// The amount is a fifth of baseHealth per second, so a unit with baseHealth 100 gets
			// 20 per second; while Regenerate returns true the emitters run in the faction colour.
			if(mRegenUnit.Regenerate(Time.deltaTime * mRegenUnit.baseHealth * 0.2f, 0f))
			{
				foreach(ParticleEmitter em in mEmitters)
				{
					em.emit = true;
				}

				foreach(ParticleRenderer em in mPRen)
				{
					em.material.color = color;
				}
			}
			else
			{
				foreach(ParticleEmitter em in mEmitters)
				{
					em.emit = false;
				}
			}
		}
		// A tracked unit that died inside the trigger never exits it: nothing heals, so no particles.
		else foreach(ParticleEmitter em in mEmitters) em.emit = false;
	}
	
	void OnTriggerEnter(Collider col)
	{
		Unit unit = ToolsUI.GetUnit(col.transform);
		
		if(unit != null)
		{
			// Only the latest unit to enter is tracked, and an earlier one stops receiving
			// regeneration.
			mRegenUnit = unit;
			mRegenObject = unit.gameObject;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		Unit unit = ToolsUI.GetUnit(col.transform);
		
		// Clearing only when the tracked unit leaves keeps another unit's exit from stopping
		// regeneration.
		if(unit != null && unit == mRegenUnit)
		{
			foreach(ParticleEmitter em in mEmitters)
			{
				em.emit = false;
			}
			mRegenObject = null;
			mRegenUnit = null;
		}
	}
	
	void UpdateLights (Color color)
	{
		if(mLights != null && mLights.Length > 0
			&& GameConfig.Instance != null)
		{		
			if(color.a != 0f)
			{
				// Eases each light toward the faction colour by about 5% per frame at 60 frames
				// per second; a faction colour with zero alpha switches the lights off instead.
				float fade = Mathf.Clamp01(Time.deltaTime * 3);
				foreach(Light li in mLights)
				{
					li.color = Color.Lerp(li.color, color, fade);
					if(!li.enabled) li.enabled = true;
				}
			}
			else
			{
				foreach(Light li in mLights)
				{
					if(li.enabled)
					{
						li.color = Color.black;
						li.enabled = false;
					}
				}
			}
		}
	}
}
