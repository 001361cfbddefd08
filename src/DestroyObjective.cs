using UnityEngine;

/// <summary>
/// Added by ProceduralMission to each unit that must be destroyed. They share one primary mission objective
/// that counts the destroyed targets.
/// </summary>

public class DestroyObjective : MonoBehaviour
{
	static public string targetName;
	static public int totalTargets;
	static int mDestroyed = 0;
	static Mission mMission;

	Unit mUnit;

	void Start ()
	{
		// A new mission starts a new count
		if (mMission != Mission.Instance) { mMission = Mission.Instance; mDestroyed = 0; }
		mUnit = GetComponent<Unit>();
		Mission.AddObjective(UpdateStatus, true);
	}

	void OnDestroy () { if (mUnit != null && mUnit.currentHealth <= 0f) ++mDestroyed; }

	static void UpdateStatus (Mission.Status status)
	{
		status.text = targetName + " (" + mDestroyed + "/" + totalTargets + ")";
		status.progress = Mathf.Clamp01((float)mDestroyed / totalTargets);
	}
}
