/*
 * When enabled, finds the owning Unit and subscribes to its kill and death callbacks, then
 * unsubscribes when disabled. Each callback builds a stat name from the other unit's name and
 * increments it once with false and once with true, then adds one to the total Kills or Deaths.
 */
using UnityEngine;

/// <summary>
/// Adding this script to any object will automatically have its stats tracked.
/// </summary>

[AddComponentMenu("Scripts/Player/Player Stats")]
public class TrackPlayerStats : MonoBehaviour
{
	Unit mUnit;

	void OnEnable ()
	{
		mUnit = ToolsUI.GetUnit(transform);

		if (mUnit != null)
		{
			mUnit.onDestroyedBy.Add(OnDestroyedByUnit);
			mUnit.onDestroyedUnit.Add(OnDestroyedUnit);
		}
	}

	void OnDisable ()
	{
		if (mUnit != null)
		{
			// Undoes the OnEnable subscriptions, so a disabled component records nothing.
			mUnit.onDestroyedUnit.Remove(OnDestroyedUnit);
			mUnit.onDestroyedBy.Remove(OnDestroyedByUnit);
		}
	}

	void OnDestroyedUnit (Unit unit)
	{
		if (unit != null)
		{
			// For a destroyed unit named "Tank", the stat key is "Tank Destroyed".
			Stats.IncrementStat(unit.name + " Destroyed", 1, false);
			Stats.IncrementStat(unit.name + " Destroyed", 1, true);
			Stats.IncrementStat("Kills", 1, true);
		}
	}

	void OnDestroyedByUnit (Unit unit)
	{
		if (unit != null)
		{
			Stats.IncrementStat("Destroyed by " + unit.name, 1, false);
			Stats.IncrementStat("Destroyed by " + unit.name, 1, true);
			Stats.IncrementStat("Deaths", 1, true);
		}
	}
}
