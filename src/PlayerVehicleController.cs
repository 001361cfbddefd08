/*
 * Drives the required Vehicle from input on each physics step. The axes set steering and throttle.
 * A smoothed brake rises while Jump is held or throttle is released. R rights the vehicle only
 * when it is upside down.
 */
using UnityEngine;

/// <summary>
/// Sample implementation of a driveable vehicle controller.
/// </summary>

[RequireComponent(typeof(Vehicle))]
[AddComponentMenu("Scripts/Unit/Player Vehicle")]
public class PlayerVehicleController : MonoBehaviour
{
	public bool automaticBrake = false;

	Vehicle mVehicle;
	float mBrake = 0f;

	void Start () { mVehicle = GetComponent<Vehicle>(); }

	void FixedUpdate ()
	{
		mVehicle.steering = Input.GetAxis("Horizontal");
		mVehicle.acceleration = Input.GetAxis("Vertical");

		float target = 0f;

		if (Input.GetButton("Jump"))
		{
			target = 3f;
		}
		else
		{
			// No throttle gives a target of 1 and half throttle gives (1-0.5)^4 = 0.0625, so
			// braking fades quickly as throttle rises.
			target = 1f - Mathf.Abs(mVehicle.acceleration);
			target *= target;
			target *= target;
		}

		if (target < mBrake)
		{
			mBrake = Mathf.Lerp(mBrake, target * target, Time.fixedDeltaTime * 10f);
		}
		else
		{
			mBrake = Mathf.Lerp(mBrake, target, Time.fixedDeltaTime * 10f);
		}

		mVehicle.brake = mBrake;

		if (Input.GetKeyDown(KeyCode.R))
		{
			Vector3 up = transform.rotation * Vector3.up;

			if (Vector3.Dot(up, Vector3.up) < 0f)
			{
				transform.rotation = Quaternion.identity;
				transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
			}
		}
	}
}
