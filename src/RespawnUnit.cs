/*
 * Sits as a child of the unit it belongs to. When that unit is about to be destroyed, it detaches
 * and remembers the unit's faction and name. After respawnDelay, LateUpdate spawns a fresh prefab
 * at the nearest respawn point of that faction and re-parents this object under it. Finding no
 * point fails the mission.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Respawn/Unit")]
public class RespawnUnit : Player
{
	public GameObject prefab;
	public float respawnDelay = 4f;
	public bool useTerrain = true;

	int mFaction = -1;
	float mSpawnTime = 0f;
	int mRespawnCount = 0;

	void Start ()
	{
		Mission.AddResetCallback(MissionReset);
	}

	void OnDestroy ()
	{
		Mission.RemoveResetCallback(MissionReset);
	}
	
	public void OnAboutToDestroy ()
	{
		// Make sure we're at the root of a prefab
		if(transform.parent != null)
		{
			// Record the faction
			Unit u = ToolsUI.GetUnit(transform);
			if(u != null) mFaction = u.faction;

			// Inherit the parent's name
			name = transform.parent.name;

			// Detach from the parent
			transform.parent = null;

			// Schedule a respawn
			mSpawnTime = Time.time + respawnDelay;
		}
	}

	public void MissionReset ()
	{
		// Destroy the parent if it's not the default parent
		if(transform.parent != null)
		{
			Transform t = transform.parent;
			OnAboutToDestroy();
			Destroy(t.gameObject);
		}

		mRespawnCount = 0;
		mSpawnTime = 0f;
	}

	bool Respawn (Vector3 pos, bool claimUnclaimed)
	{
		RespawnPoint rp = RespawnPoint.FindClosest(pos, mFaction);

		if(rp == null && claimUnclaimed) rp = RespawnPoint.FindClosest(pos, -1);

		if(rp != null)
		{
			pos = rp.respawnPos;
			RaycastHit hit;

			// Casts down from 20 units above to place the spawn on the ground; without a hit, the
			// point's own height is kept.
			if(Physics.Raycast(pos + Vector3.up * 20f, Vector3.down, out hit, 20f))
			{
				pos.y = hit.point.y;
			}

			SCT sct = GetComponent<SCT>();
			if(sct != null) Destroy(sct);
			
			Vector3 dir = MainCamera.forward;
			dir.y = 0f;
			Quaternion rot = Quaternion.LookRotation(dir);
			GameObject go = Instantiate(prefab, pos, rot) as GameObject;

			// Copy our name
			go.name = name;

			// Set the parenting systems right
			transform.parent = go.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;

			// Mark this as the respawner
			name = "Respawner";
			return true;
		}
		return false;
	}

	void LateUpdate ()
	{
		if(prefab == null) return;

		if(transform.parent == null && mSpawnTime < Time.time)
		{
			if(!useTerrain || ProceduralTerrain.finishedInitializing)
			{
				Vector3 pos = transform.position;
				if(useTerrain) pos.y = TerrainTools.SampleHeight(pos);

				Unit u = prefab.GetComponent<Unit>();

				if(u == null)
				{
					Debug.LogError("Can only respawn units");
					gameObject.SetActive(false);
					return;
				}

				// Only the first respawn, or any respawn outside a procedural mission, may claim a
				// point that has no owner.
				if(!Respawn(pos, mRespawnCount == 0 || ProceduralMission.Instance == null))
				{
					Mission.Fail("Next time claim a nearby respawn\npoint before venturing forth.");
					return;
				}
				mRespawnCount++;
			}
			else mSpawnTime = Time.time;
		}
	}
}
