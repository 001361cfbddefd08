/*
 * Draws a radar panel at the bottom centre of the screen through a GUIManager callback that is
 * registered only while the component is enabled. The owning unit and its Vehicle are looked up
 * lazily. A radar-site effect for the unit's faction is resampled every 0.2 to 0.3 seconds; it
 * tints the background, stretches the range when above 1 and scatters blips when below 1.
 * Otherwise the range follows the vehicle's throttle and eases toward its target. Every other unit
 * within range is plotted by its bearing from the camera's flattened forward and coloured by
 * faction.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/Player Radar")]
public class PlayerRadar : Photon.MonoBehaviour
{
	public Texture2D background;
	public Texture2D blip;
	public Texture2D highlight;
	public Texture2D backgroundWhite;

	RandomGenerator mRand = new RandomGenerator();
	GameObject mUnitGO;
	Unit mUnit;
	Vehicle mVehicle;
	float mCurrentRange;
	float mNextCheck = 0f;
	float mRadarEffect = 1f;
	/// <summary>
	/// Range of the radar in meters.
	/// </summary>

	public float range = 50f;

	void OnEnable () { GUIManager.AddGUI(gameObject, MyGUI, true); }
	void OnDisable () { GUIManager.RemoveGUI(MyGUI); }

	/// <summary>
	/// Starts at the value that the vehicle-based range gives at zero throttle, so the first frames
	/// do not ease up from zero.
	/// </summary>
	void Start () { mCurrentRange = range * 0.7f; }

	void MyGUI ()
	{
		// Find the unit this radar belongs to
		if (mUnitGO == null)
		{
			mUnit = ToolsUI.GetUnit(transform);
			if (mUnit != null) { mUnitGO = mUnit.gameObject; mVehicle = mUnit.GetComponent<Vehicle>(); }
		}

		if (background != null && blip != null)
		{
			float scale = 1f;
			float width = 135f * scale;

			Vector3 playerPos = transform.position;
			playerPos.y = 0;

			float halfBox = width * 0.5f;
			float x = Screen.width / 2;
			float y = Screen.height - halfBox - 20;

			float blipSize = blip.width * scale;
			float blipHalfSize = blipSize * 0.5f;

			if (mNextCheck < Time.time)
			{
				mNextCheck = Time.time + 0.2f + 0.1f * mRand.GenerateFloat();
				mRadarEffect = (mUnit == null) ? 1f : RadarSite.GetEffectOn(transform.position, mUnit.faction);
			}

			// Background
			if (mRadarEffect > 1f)
			{
				// An effect of 1.5 or more is fully green; below 1 the tint runs from red at 0 to
				// white at 1, so 0.5 gives a colour halfway between them.
				GUI.color = Color.Lerp(Color.white, Color.green, Mathf.Clamp01((mRadarEffect - 1f) / 0.5f));
			}
			else
			{
				GUI.color = Color.Lerp(Color.red, Color.white, mRadarEffect);
			}
			GUI.DrawTexture(new Rect(Screen.width / 2 - width / 2f, Screen.height - width - 25f, width, width), background);
			GUI.DrawTexture(new Rect((Screen.width / 2) - 256, Screen.height - 185, 512, 190), backgroundWhite);

			// Let's draw all units on the radar
			Vector3 fw = MainCamera.forward;
			fw.y = 0f;
			fw.Normalize();

			// With a range of 50, full forward or reverse throttle gives 50 and no throttle gives
			// 35.
			float newRange = (mVehicle != null) ? range *
				(0.7f + 0.3f * Mathf.Abs(mVehicle.acceleration)) :
				range;

			if (mRadarEffect > 1f) newRange = range * mRadarEffect;

			mCurrentRange = Mathf.Lerp(mCurrentRange, newRange, Time.deltaTime);

			// The scatter grows as the effect drops: 0.75 gives a factor of 5, and any effect of 1
			// or more gives none. The scatter is applied before the range test, so units near the
			// edge can appear and vanish between frames.
			float mod = 20f * Mathf.Clamp01(1f - mRadarEffect);

			foreach (Unit unit in Unit.list)
			{
				if (unit == mUnit) continue;

				Vector3 unitPos = unit.transform.position;
				unitPos.y = 0;

				if (mod > 0f)
				{
					unitPos.x += mRand.GenerateRangeFloat() * mod;
					unitPos.z += mRand.GenerateRangeFloat() * mod;
				}

				Vector3 diff = unitPos - playerPos;
				float mag = diff.magnitude;

				if (mag > mCurrentRange) continue;

				// Calculate the angle from forward
				float angle = 0f;

				// Normalize direction to target
				if (mag > 0.1f)
				{
					// Offsets longer than 0.1 m are normalised to get a bearing; closer units have
					// no reliable direction and are drawn at the centre.
					diff *= (1f / mag);
					angle = Vector3.Angle(diff, fw);

					// If the angle is sufficiently high, we need to determine the direction of the angle using cross product
					if (Mathf.Abs(angle) > 0.1f)
					{
						// Vector3.Angle is unsigned, so the sign of the cross product's y
						// component decides which side of forward the unit lies on.
						Vector3 cross = Vector3.Cross(diff, fw);
						if (cross.y < 0f) angle = -angle;
					}

					mag /= mCurrentRange;
					// A unit exactly at range ends up 0.47 of the width from the centre, about 63
					// of 135 pixels, which is just inside the half-width of 67.5.
					mag *= (width * 0.47f);
				}
				else mag = 0f;

				float angx = Mathf.Sin(angle * Mathf.Deg2Rad);
				float angy = Mathf.Cos(angle * Mathf.Deg2Rad);

				// Determine the color
				Color col = Color.white;
				bool hostile = true;

				if (mUnit != null && unit.faction != -1)
				{
					hostile = (unit.faction != mUnit.faction);
					col = (unit.faction == mUnit.faction) ? Color.green : Color.red;
				}

				// Dim the color for stationary units (such as structures)
				if (unit.rigidbody == null)
				{
					col.r *= 0.5f;
					col.g *= 0.5f;
					col.b *= 0.5f;
				}

				// Position on the map
				float px = x - angx * mag;
				// An angle of 0 gives a cosine of 1, so a unit straight ahead is drawn above the
				// centre, because GUI y grows downward.
				float py = y - angy * mag;

				// Flash this unit's signal as being hostile
				if (highlight != null && unit.isImportant && hostile)
				{
					// The fractional part of the time runs from 0 to 1 each second, so the
					// highlight grows from one to five blip sizes while it fades from opaque to
					// clear.
					float sinus = Time.time;
					sinus -= Mathf.FloorToInt(sinus);

					float radius = blipSize * (1f + sinus * 4f);
					float r = radius * 0.5f;

					GUI.color = new Color(1f, 1f, 1f, 1f - sinus);
					GUI.DrawTexture(new Rect(px - r, py - r, radius, radius), highlight);
				}

				// If this unit has no blip texture, use the regular one
				if (unit.radarIcon == null)
				{
					GUI.color = col;
					GUI.DrawTexture(new Rect(px - blipHalfSize, py - blipHalfSize, blipSize, blipSize), blip);
				}
				else
				{
					float iconWidth = scale * unit.radarIcon.width;
					float iconHeight = scale * unit.radarIcon.height;

					float iconHalfWidth = iconWidth * 0.5f;
					float iconHalfHeight = iconHeight * 0.5f;

					GUI.color = col;
					GUI.DrawTexture(new Rect(px - iconHalfWidth, py - iconHalfHeight, iconWidth, iconHeight), unit.radarIcon);
				}
			}
		}
	}
}
