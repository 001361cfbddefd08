using UnityEngine;

/// <summary>
/// Simple "Aim at enemy" script.
/// </summary>

[AddComponentMenu("Scripts/Unit/Aim at Enemy")]
public class AimAtEnemy : AimPrototype
{
	float mNextCheck = 0f;

	void Start () { OnStart(); }

	/// <summary>
	/// mNextCheck is pushed back only when no enemy is found, so with a target this runs every
	/// frame.
	/// </summary>
	void Update ()
	{
		if (mNextCheck < Time.time)
		{
			// Find an enemy that's within firing range
			if (!Unit.IsValidUnit(mEnemy))
				mEnemy = Unit.FindClosestEnemy(mUnit.top, mTurret.rangeOfFire, mUnit.faction, true);

			// If no enemy was found, try again in 0.5-1 seconds
			if (mEnemy == null)
			{
				mNextCheck = Time.time + 0.5f + Random.value * 0.5f;
				mTurret.showLaserSight = false;
				return;
			}

			// Set the target
			Vector3 target = mEnemy.top;

			// If the enemy gets outside of the firing range, forget about it
			float dist = (target - mTurret.transform.position).magnitude - mEnemy.radius;
			if (dist > mTurret.rangeOfFire)
			{
				mEnemy = null;
				return;
			}

			mTurret.showLaserSight = true;
			mTurret.targetPos = target;

			// If locked on the target and firing, remove the laser sight
			if (mTurret.lockedOnTarget && mTurret.Fire()) mTurret.showLaserSight = false;
		}

		// If the target was directly or indirectly fired upon, mark it as seen
		if (mEnemy != null) mUnit.MarkAsVisible();
	}
}
