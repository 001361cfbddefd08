using UnityEngine;

/// <summary>
/// Very simple AI vehicle controller.
/// </summary>

[RequireComponent(typeof(Unit))]
[RequireComponent(typeof(Vehicle))]
[AddComponentMenu("Scripts/Unit/AI Vehicle")]
public class AIVehicleController : MonoBehaviour
{
	Unit mEnemy;
	Unit mUnit;
	float mNextCheck = 0f;
	float mAccel = 0f;
	float mSteering = 0f;
	float mBrake = 1f;
	Vehicle mVehicle;
	TurningTurret mTurret;

	float mHitPoints = 0f;
	float mShieldPoints = 0f;
	float mAgroStart = 0f;
	float mAgroMult = 1f;

	/// <summary>
	/// Initialize the unit and cache the used components.
	/// </summary>

	void Start ()
	{
		mUnit = GetComponent<Unit>();
		mVehicle = GetComponent<Vehicle>();
		mTurret = GetComponentInChildren<TurningTurret>();
	}

	/// <summary>
	/// Find an enemy within visible and fire range and keep the vehicle at a suitable distance from it.
	/// </summary>

	void FixedUpdate ()
	{
		// Having an enemy keeps this unit visible, which keeps it active below.
		if (mEnemy != null) mUnit.MarkAsVisible();

		// Freezes the vehicle once it has no enemy and has gone unseen for over 3 s.
		if (mEnemy == null && Time.time - mUnit.lastVisibleTime > 3f)
		{
			mVehicle.isActive = false;
			return;
		}
		else
		{
			mVehicle.isActive = true;
		}

		// mNextCheck is pushed back only when idle with full brake, so while chasing or slowing
		// this runs every step.
		if (mNextCheck < Time.time)
		{
			// A rise in health or shields only resets the baseline; a drop doubles search and
			// chase range for 5 s.
			if (mHitPoints < mUnit.currentHealth || mShieldPoints < mUnit.currentShields)
			{
				mHitPoints = mUnit.currentHealth;
				mShieldPoints = mUnit.currentShields;
			}
			else if (mHitPoints > mUnit.currentHealth || mShieldPoints > mUnit.currentShields)
			{
				mHitPoints = mUnit.currentHealth;
				mShieldPoints = mUnit.currentShields;
				// LOSING HEALTH: Increase agro for some time
				mAgroMult = 2f;
				mAgroStart = Time.time + 5f;
			}

			if (mAgroStart != 0f && mAgroStart < Time.time)
			{
				// Remove the agro multiplier
				mAgroMult = 1f;
				mAgroStart = 0f;
			}

			if (!Unit.IsValidUnit(mEnemy))
			{
				// Find an enemy that's within firing range
				mEnemy = Unit.FindClosestEnemy(mUnit.top, mTurret.rangeOfFire * mAgroMult, mUnit.faction, true);
			}

			float acceleration = 0f;
			float steering = 0f;

			if (mEnemy == null)
			{
				// Full brake and no enemy: nothing to ease out, so recheck in 0.5 to 1 s.
				// Otherwise zero input falls through and the vehicle eases to a stop.
				if (mBrake == 1f)
				{
					mNextCheck = Time.time + 0.5f + Random.value * 0.5f;
					return;
				}
			}
			else
			{
				Vector3 enemyPos = mEnemy.transform.position;
				Vector3 dMid = enemyPos - transform.position;
				float distance = dMid.magnitude;
				float forward = Vector3.Dot(dMid.normalized, transform.rotation * Vector3.forward);
				steering = Vector3.Dot(dMid.normalized, transform.rotation * Vector3.right);

				
				// Too far? Move closer.
				if (distance > mTurret.rangeOfFire * 0.7f)
				{
					acceleration = 1f;
				}
				// Too close? Move away.
				else if (distance < mTurret.rangeOfFire * 0.25f)
				{
					acceleration = -1f;
				}

				// If the target is behind, always go the other way
				if (forward < 0f) acceleration = -acceleration;

				// Reversed movements must invert steering
				if (acceleration < 0f) steering = -steering;

				// Out of range? Forget about the enemy.
				if (distance > mTurret.rangeOfFire * mAgroMult)
				{
					mEnemy = null;
					return;
				}
			}

			mAccel = Mathf.Lerp(mAccel, acceleration, Time.fixedDeltaTime * 5f);
			mSteering = Mathf.Lerp(mSteering, steering, Time.fixedDeltaTime * 10f);

			mVehicle.steering = mSteering;
			mVehicle.acceleration = mAccel;

			// Brake rises as throttle falls, squared: |accel| 0.5 gives brake 0.25.
			float targetBrake = 1f - Mathf.Abs(mAccel);
			targetBrake *= targetBrake;
			mBrake = Mathf.Lerp(mBrake, targetBrake, Time.fixedDeltaTime * 10f);
			mVehicle.brake = mBrake;
		}
	}
}
