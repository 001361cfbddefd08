/*
 * Shows the shield mesh only for units with shields, or when no unit is found, and fades it as
 * shields drop.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Scripts/Unit/Shield")]
public class Shield : MonoBehaviour
{
	Unit mUnit;
	Renderer mRen;
	Material mMat;

	void Start ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		mRen = renderer;
		mMat = mRen.material;

		if (mUnit == null || mUnit.baseShields > 0f)
		{
			mRen.enabled = true;
		}
		else
		{
			mRen.enabled = false;
			Destroy(this);
		}
	}

	void Update ()
	{
		float time = Time.time * 0.05f;
		time -= Mathf.Floor(time);

		mMat.SetFloat("_TimeFactor", time);

		// At 0.5 shields or above, alpha stays 1; at 0.25, fade is 0.5 and alpha is 0.75; at 0,
		// alpha is 0.
		float fade = (mUnit != null) ? Mathf.Clamp01(1f - mUnit.shieldsPercent * 2f) : 0f;
		Color c = mMat.color;
		c.a = 1f - fade * fade;
		mMat.color = c;
	}
}
