using UnityEngine;

[RequireComponent(typeof(Light))]
[AddComponentMenu("Scripts/Unit/Shield Light")]
public class ShieldLight : MonoBehaviour
{
	public float minimumIntensity = 0.25f;
	public float maximumIntensity = 2f;

	Unit mUnit;
	Light mLight;

	void Start ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		mLight = GetComponent<Light>();
	}

	void Update ()
	{
		// Maps shieldsPercent 0..1 onto the intensity range. With the defaults, 0.5 gives 1.125; without a unit, no shields.
		mLight.intensity = Mathf.Lerp(minimumIntensity, maximumIntensity, mUnit != null ? mUnit.shieldsPercent : 0f);
	}
}
