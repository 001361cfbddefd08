using UnityEngine;

/// <summary>
/// Use this script to make the unit's turret light blink up and fade away when it's firing or is idle.
/// </summary>

[AddComponentMenu("Scripts/Unit/Turret Light")]
[RequireComponent(typeof(Light))]
public class TurretLight : MonoBehaviour
{
	Unit mUnit;
	AimPrototype mAim;
	Light mLight;
	float mIntensity;
	bool mAlwaysOn;
	float mMaxIntensity = 1f;

	void Start ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		mAim = mUnit.GetComponentInChildren<AimPrototype>();
		mAlwaysOn = (mUnit.GetComponentInChildren<Player>() != null);
		mLight = GetComponent<Light>();
		mMaxIntensity = mLight.intensity;
	}

	void Update ()
	{
		float target = (mAlwaysOn || mAim.enemy != null) ? mMaxIntensity : 0f;
		mIntensity = Mathf.Lerp(mIntensity, target, Time.deltaTime * 5f);
		mLight.intensity = mIntensity;

		if (mUnit.healthPercent < 0.75f)
		{
			float cycle0 = Time.time * 4f;
			cycle0 -= Mathf.FloorToInt(cycle0);
			float cycle1 = Time.time * 0.35f;
			cycle1 -= Mathf.FloorToInt(cycle1);

			if (cycle1 < 0.2f && cycle0 < 0.8f)
			{
				mLight.intensity = 0f;
			}
		}

		// The light must be disabled because otherwise Unity still renders it.
		mLight.enabled = mLight.intensity > 0.01f;
	}
}
