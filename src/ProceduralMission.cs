using UnityEngine;

public class ProceduralMission : MonoBehaviour
{
	/// <summary>
	/// Type of objective.
	/// </summary>

	public enum Type { Destroy, Capture }

	/// <summary>
	/// Structure containing information about a specific objective.
	/// </summary>

	[System.Serializable]
	public class Objective
	{
		public Type type;
		public string matchingUnitPrefix;
		public string objectiveText;
		public int targetCount = 10;
	}

	/// <summary>
	/// List of possible objectives.
	/// </summary>

	public Objective[] objectives;

	static ProceduralMission mInstance = null;
	static public ProceduralMission Instance { get { return mInstance; } }

	void OnEnable () { mInstance = this; }
	void OnDisable () { mInstance = null; }

	/// <summary>
	/// Add the appropriate objective behaviors to the units.
	/// </summary>

	public void SetupObjectives (Unit unit)
	{
		foreach (Objective o in objectives)
		{
			if (unit.name.StartsWith(o.matchingUnitPrefix))
			{
				if (o.type == Type.Capture)
				{
					CaptureObjective.targetName = o.objectiveText;
					CaptureObjective.totalTargets = o.targetCount;
					unit.gameObject.AddComponent<CaptureObjective>();
				}
				else if (o.type == Type.Destroy)
				{
					DestroyObjective.targetName = o.objectiveText;
					DestroyObjective.totalTargets = o.targetCount;
					unit.gameObject.AddComponent<DestroyObjective>();
				}
			}
		}
	}
}
