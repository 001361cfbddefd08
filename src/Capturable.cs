using UnityEngine;

/// <summary>
/// A unit of another faction that stays within this object's trigger for 5 seconds captures it: the object's Unit takes its faction.
/// </summary>

[AddComponentMenu("Scripts/Unit/Capturable")]
public class Capturable : MonoBehaviour
{
	/// <summary>
	/// Capture progress (0-1 range).
	/// </summary>

	public float captureProgress = 0f;

	/// <summary>
	/// Text shown under the progress bar while capturing.
	/// </summary>

	public string actionText = "Capturing";

	Unit mUnit;
	Unit mCapturer;

	void Start () { mUnit = ToolsUI.GetUnit(transform); }

	void OnTriggerEnter (Collider col)
	{
		Unit unit = ToolsUI.GetUnit(col.transform);
		if (unit != null && unit != mUnit) mCapturer = unit;
	}

	void OnTriggerExit (Collider col)
	{
		if (ToolsUI.GetUnit(col.transform) == mCapturer) mCapturer = null;
	}

	void Update ()
	{
		if (mUnit == null || mCapturer == null || mCapturer.faction == mUnit.faction)
		{
			captureProgress = 0f;
		}
		else if ((captureProgress += Time.deltaTime * 0.2f) >= 1f)
		{
			mUnit.faction = mCapturer.faction;
			captureProgress = 0f;
		}
	}
}
