using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Turret/Turning Turret")]
public class TurningTurret : MonoBehaviour
{
	public Transform gunBarrel;
	public Transform gunBarrel2;
	public float useDamage;
	public Transform recoilObject;
	public Transform firingPoint;
	public Transform firingPoint1;
	public Transform firingPoint2;
	public float lockOnTargetDelay		= 0.5f;
	public float turnRatePerSecond		= 120.0f;
	public Vector3 turnRange			= new Vector3(-10.0f, 45.0f, 360.0f);
	public GameObject startingAmmo;
	public GameObject laserPrefab;
	public float recoilDistance			= 0.3f;
	private bool isFireShot				= true;
	
	[HideInInspector] public bool activateSniperZoom;
	private float aimingPrecision;
	public bool alwaysShowCrosshairs	= false;

	// Who owns this turret
	private Unit mUnit;

	// Projected amount of recoil
	private Vector3 mRecoilStart;

	// Active ammo
	Ammunition[] mAmmo;
	Ammunition mActiveAmmo;

	// Range of fire is based on currently selected ammo range
	public float rangeOfFire
	{
		get
		{
			if (mActiveAmmo == null) return 0f;
			return activateSniperZoom ? mActiveAmmo.sniperRange : mActiveAmmo.normalRange;
		}
	}

	// Laser by which to see where the bullets will hit
	GameObject	mLaserGO;
	GameObject	mLaserGO2;
	Renderer	mLaserRenderer;
	Renderer	mLaserRenderer2;
	Material	mLaserMaterial;
	Material	mLaserMaterial2;

	Vector3 mTargetPos;
	Vector3 mTargetDir;
	Vector3 mAimingPos;
	float mLastFireTime;
	float mNextFireTime;
	bool mShowLaserSight;
	bool mWillFireOnEnemy;
	float mLockOnTargetTime;
	
	// Show the crosshairs if the ammo is ready to be fired
	public bool showLaserSight
	{
		get
		{
			if (alwaysShowCrosshairs)
				return true;
			
			return (mShowLaserSight && rechargePercent > 0.8f && mActiveAmmo != null);
		}
		set
		{
			mShowLaserSight = value;
		}
	}

	// Direction the turret is currently pointing
	public Vector3 targetDir { get { return mTargetDir; } }
	
	// Gun's target
	public Vector3 targetPos
	{
		get
		{
			return mTargetPos;
		}
		set
		{
			mTargetPos = value;

			// Figure out the direction from the gun barrel to the target
			Vector3 dir;
			if(gunBarrel2 == null)
				dir = mTargetPos - (gunBarrel != null ? gunBarrel : transform).position;
			else
				dir = mTargetPos - Vector3.Lerp(gunBarrel.transform.position, gunBarrel2.transform.position, 0.5f);
			float mag = dir.magnitude;

			// Normalize the resulting vector
			if (mag > 0.001f) mTargetDir = dir * (1.0f / mag);
		}
	}

	// The gun itself may not be aiming very precisely
	public Vector3 aimingPos	{ get { return mAimingPos; } }

	// Whether the gun is currently on-target for sure
	public bool lockedOnTarget	{ get { return mLockOnTargetTime < Time.time; } }

	// Whether the gun will fire on enemy
	public bool lockedOnEnemy	{ get { return mWillFireOnEnemy; } }

	// Recharge percentage specifies how ready the weapon is to fire again
	public float rechargePercent
	{
		get
		{
			if(mActiveAmmo == null)
				return 1f;
			else
				return 1f - Mathf.Clamp01((mNextFireTime - Time.time) / mActiveAmmo.rechargeTime);
		}
	}

	public float rechargeCooldown
	{
		get { return Mathf.Max(0, mNextFireTime - Time.time); }
	}

	// Whether the turret is ready to fire right now
	public bool readyToFire
	{
		get
		{
			if (mActiveAmmo == null) return false;
			return (Time.time > mNextFireTime);
		}
	}

	// Ammo can change at any time -- using properties ensures it always uses an up to date value
	public Ammunition activeAmmo
	{
		get { return mActiveAmmo; }
		set { mActiveAmmo = value; }
	}

	// Ammo can change at any time -- using properties ensures it always uses an up to date value
	public Ammunition[] ammo { get { return mAmmo; } }

	// Updates all the ammo
	public void UpdateAmmo ()
	{
		if (mUnit != null)
		{
			mAmmo = mUnit.GetComponentsInChildren<Ammunition>(false);

			// Current ammo has been fully fired -- clear it
			if (mActiveAmmo == null ||
				mActiveAmmo.gameObject == null ||
				mActiveAmmo.amount < 1)
			{
				// Search for an ammo with some in reserves
				mActiveAmmo = null;
				foreach (Ammunition ammo in mAmmo)
				{
					if (ammo.amount > 0)
					{
						mActiveAmmo = ammo;
						break;
					}
				}

				// If all ammo has been spent, search through the list again
				// this time picking the useless ammo storages
				if (mActiveAmmo == null && mAmmo.Length > 0)
				{
					foreach (Ammunition ammo in mAmmo)
					{
						if (ammo.amount < 0)
						{
							mActiveAmmo = ammo;
							break;
						}
					}
				}
			}
		}
	}

	void Start()
	{
		mUnit = ToolsUI.GetUnit(transform);

		mTargetDir = transform.rotation * Vector3.forward;
		mTargetPos = transform.position + mTargetDir * rangeOfFire;
		mAimingPos = mTargetPos;

		// Laser sight is a billboard that's a child of the firing location
		if (laserPrefab != null && firingPoint != null)
		{
			mLaserGO = Object.Instantiate(laserPrefab) as GameObject;
			mLaserGO.transform.parent = firingPoint;
			mLaserGO.transform.localPosition = Vector3.zero;
			mLaserGO.transform.localRotation = Quaternion.identity;
			mLaserRenderer = mLaserGO.renderer;

			if (mLaserRenderer == null)
				mLaserRenderer = mLaserGO.GetComponentInChildren<Renderer>();

			if (mLaserRenderer == null)
			{
				Debug.LogError(laserPrefab.name + " has no renderer");
				laserPrefab = null;
			}
			else
			{
				mLaserMaterial = mLaserRenderer.material;
			}
		}
		if (laserPrefab != null && firingPoint2 != null)
		{
			mLaserGO2 = Object.Instantiate(laserPrefab) as GameObject;
			mLaserGO2.transform.parent = firingPoint2;
			mLaserGO2.transform.localPosition = Vector3.zero;
			mLaserGO2.transform.localRotation = Quaternion.identity;
			mLaserRenderer2 = mLaserGO2.renderer;

			if (mLaserRenderer2 == null)
				mLaserRenderer2 = mLaserGO2.GetComponentInChildren<Renderer>();

			if (mLaserRenderer2 == null)
			{
				Debug.LogError(laserPrefab.name + " has no renderer");
				laserPrefab = null;
			}
			else
			{
				mLaserMaterial2 = mLaserRenderer2.material;
			}
		}

		if (recoilObject != null)
		{
			mRecoilStart = recoilObject.localPosition;
		}

		if (startingAmmo != null)
		{
			// First, instantiate the ammo
			GameObject ammo = Object.Instantiate(startingAmmo, transform.position, transform.rotation) as GameObject;
			if (ammo != null)
			{
				// Turn ammo into a child of the turret
				ammo.transform.parent = transform;
			}
		}
		UpdateAmmo();
	}

	void FixedUpdate ()
	{
		// Skip the update if the unit hasn't been visible recently
		if (Time.time - mUnit.lastVisibleTime > 3f) return;

		// Rotate the turret if we have to
		Vector3 me = mUnit.transform.position;
		me.y = 0f;
		Vector3 target = mTargetPos;
		target.y = 0f;
		if (Vector3.Distance(me, target) > 1.0f)
		{
			if (gunBarrel == null)
			{
				RotateTowardTarget(transform, turnRange);
			}
			else if (gunBarrel2 == null)
			{
				// If the user has specified the gun barrel, rotate the turret horizontally, and the gun barrel vertically
				RotateTowardTarget(transform, new Vector3(0f, 0f, turnRange.z));
				RotateTowardTarget(gunBarrel, new Vector3(turnRange.x, turnRange.y, 0f));
			}
			else
			{
				// If the user has specified dual gun barrel, rotate the turret horizontally, and the gun barrels vertically 
				RotateTowardTarget(transform, new Vector3(0f, 0f, turnRange.z));
				RotateTowardTarget(gunBarrel, new Vector3(turnRange.x, turnRange.y, 0f));
				RotateTowardTarget(gunBarrel2, new Vector3(turnRange.x, turnRange.y, 0f));
			}
		}

		// Recoil
		if (recoilObject != null && recoilDistance != 0f)
		{
			float delta = Time.time - mLastFireTime;

			if (delta < 0.05f)
			{
				delta /= 0.05f;
			}
			else
			{
				delta = 1f - Mathf.Clamp01((delta - 0.05f) * 3f);
			}

			delta *= recoilDistance * recoilObject.localScale.z;
			recoilObject.localPosition = mRecoilStart - recoilObject.localRotation * Vector3.forward * delta;
		}

		// Calculate the recharge percentage
		float recharge = rechargePercent;

		// Update the laser beam
		if (mLaserRenderer != null)
		{
			float targetA = (showLaserSight) ? Mathf.Min(1.0f, recharge * 1.3f) : 0f;
			float alpha = Mathf.Lerp(mLaserRenderer.material.color.a, targetA, Time.deltaTime * 3f);

			if (mActiveAmmo == null || alpha < 0.001f)
			{
				mLaserRenderer.enabled = false;
			}
			else
			{
				mLaserRenderer.enabled = true;
				if(gunBarrel2 != null)
					{
					firingPoint = firingPoint1;
					}
				// Figure out how far the ray has to travel
				RaycastHit hit;
				Vector3	direction	= firingPoint.rotation * Vector3.forward;
				float	range		= rangeOfFire;

				if (Physics.Raycast(firingPoint.position, direction, out hit, range))
				{
					if(gunBarrel2 == null)
						mAimingPos = hit.point;
					
					else if(isFireShot == false)
					{
						mAimingPos = hit.point;
					}
					range = hit.distance;
					
					// Do the enemy check
					Unit unit = ToolsUI.GetLikelyRoot(hit.transform).GetComponent<Unit>();
					mWillFireOnEnemy = (unit != null && mUnit != null && (mUnit.faction != unit.faction || unit.faction == 3 && unit != mUnit));
				}
				else
				{
					mWillFireOnEnemy = false;
					
					if(gunBarrel2 == null)
						mAimingPos = firingPoint.position + direction * range;
					else if(isFireShot == false)
						{
							mAimingPos = firingPoint1.position + direction * range;
						}
				}
				// Set the laser's size and color
				Color c = Ammunition.GetLaserColor(mActiveAmmo.damageType);
				c.a = alpha;
				mLaserMaterial.color = c;
				Vector3 scale = mLaserGO.transform.localScale;
				scale.z = range;
				mLaserGO.transform.localScale = scale;
			}
		}
		if (mLaserRenderer2 != null)
		{
			float targetA = (showLaserSight) ? Mathf.Min(1.0f, recharge * 1.3f) : 0f;
			float alpha = Mathf.Lerp(mLaserRenderer2.material.color.a, targetA, Time.deltaTime * 3f);

			if (mActiveAmmo == null || alpha < 0.001f)
			{
				mLaserRenderer2.enabled = false;
			}
			else
			{
				mLaserRenderer2.enabled = true;
				// Figure out how far the ray has to travel
				RaycastHit hit;
				Vector3	direction	= firingPoint2.rotation * Vector3.forward;
				float	range		= rangeOfFire;

				if (Physics.Raycast(firingPoint2.position, direction, out hit, range))
				{
					if(isFireShot == true)
						mAimingPos = hit.point;
					range = hit.distance;
					
					// Do the enemy check
					Unit unit = ToolsUI.GetLikelyRoot(hit.transform).GetComponent<Unit>();
					mWillFireOnEnemy = (unit != null && mUnit != null && (mUnit.faction != unit.faction || unit.faction == 3 && unit != mUnit));
				}
				else
				{
					mWillFireOnEnemy = false;
					if(isFireShot == true)
						mAimingPos = firingPoint2.position + direction * range;
				}
				// Set the laser's size and color
				Color c = Ammunition.GetLaserColor(mActiveAmmo.damageType);
				c.a = alpha;
				mLaserMaterial2.color = c;
				Vector3 scale = mLaserGO2.transform.localScale;
				scale.z = range;
				mLaserGO2.transform.localScale = scale;
			}
		}

		// If the shooting position doesn't match the target, reset the lock timer and allow no firing
		if (!mWillFireOnEnemy)
		{
			if((mTargetPos - mAimingPos).magnitude > aimingPrecision)
			{
				mLockOnTargetTime = Time.time + lockOnTargetDelay;
			}
		}
	}

	void RotateTowardTarget (Transform trans, Vector3 limits)
	{
		// Get the direction to the target
		Vector3 lookDir = trans.parent != null ?
			Quaternion.Inverse(trans.parent.rotation) * mTargetDir :
			mTargetDir;

		// Current rotation
		Vector3 rot = trans.localRotation.eulerAngles;
		Vector3 goal = Quaternion.LookRotation(lookDir).eulerAngles;

		float offset = Time.deltaTime * turnRatePerSecond * 2.0f;

		// Constrain the change in angles
		Vector2 diff = new Vector2(goal.x - rot.x, goal.y - rot.y);
		diff.x = ToolsUI.WrapAngle(diff.x);
		diff.y = ToolsUI.WrapAngle(diff.y);

		// Constrain the turn angle
		diff.x = Mathf.Clamp(diff.x, -offset, offset);
		diff.y = Mathf.Clamp(diff.y, -offset, offset);

		// Apply the change
		rot.x = ToolsUI.WrapAngle(rot.x + ToolsUI.WrapAngle(diff.x));
		rot.y = ToolsUI.WrapAngle(rot.y + ToolsUI.WrapAngle(diff.y));

		// Constrain the rotation
		rot.x = Mathf.Clamp(rot.x, -limits.y, -limits.x);
		rot.y = Mathf.Clamp(rot.y, -limits.z, limits.z);

		// Apply the rotation
		trans.localRotation = Quaternion.Euler(rot);
	}

	// Random number generator for the fire function
	static RandomGenerator mRandom = new RandomGenerator();

	// Fire the gun toward the current target and set the timers
	public bool Fire()
	{
		isFireShot = !isFireShot;
		// Not ready to fire? Don't proceed further
		if (!readyToFire) return false;

		if (mActiveAmmo == null)
		{
			Debug.LogError("Can't fire, no ammunition selected!");
			return false;
		}

		if(gunBarrel2 != null)
		{
			if(isFireShot == false)
				{
					firingPoint = firingPoint2;
				}
			else
				{
					firingPoint = firingPoint1;
				}
		}
		// No firing point? No firing!
		if (firingPoint == null)
		{
			Debug.LogError("Can't fire, no firing point has been set!");
			return false;
		}
		
		// Stats logging
		Stats.ShotFired(mActiveAmmo);

		// Start the timer essentially
		mLastFireTime = Time.time;
		mNextFireTime = mLastFireTime + mActiveAmmo.rechargeTime;

		// We're still going to need to find the impact point, either for effects, or for damage, or just for defining where the bullet path should end.
		RaycastHit hit;
		Vector3	direction	= (gunBarrel != null ? gunBarrel : transform).rotation * Vector3.forward;
		Vector3 t;

		if (Physics.Raycast(firingPoint.position, direction, out hit, rangeOfFire))
			t = hit.point + hit.normal * 0.5f;
		else t = firingPoint.position + direction * rangeOfFire;

		// Create a delayed explosion
		if (mActiveAmmo.explosionPrefab != null)
		{
			GameObject go = Object.Instantiate(mActiveAmmo.explosionPrefab, t,
				Quaternion.Euler(0f, Random.value * 360f, 0f)) as GameObject;
			DetonatorForcewave fw = go.GetComponentInChildren<DetonatorForcewave>();
			
			// Set the source of the explosion to be the tank firing -- used for determining the killer later on
			if (fw != null) fw.source = mUnit;
		}

		// Calculate the amount of damage to apply
		float damage = mActiveAmmo.minDamage + mRandom.GenerateFloat() * (mActiveAmmo.maxDamage - mActiveAmmo.minDamage);
		damage += useDamage;
			
		// If the shot is supposed to be explosive, find all the rigidbodies within range
		if (mActiveAmmo.effectRadius > 0.0f)
		{
			Collider[] cols = Physics.OverlapSphere(t, mActiveAmmo.effectRadius);

			// Track roots to make sure we only damage each unit once
			List<Transform> roots = new List<Transform>();

			foreach (Collider col in cols)
			{
				// Wheel colliders are skipped
				if (col is WheelCollider) continue;

				// Explosion physics effects should not affect explosions
				if (col.name.Contains("(Clone)")) continue;

				// Find the root of this collider
				Transform root = ToolsUI.GetLikelyRoot(col.transform);

				// Already processed this character? Skip it
				if (roots.Contains(root)) continue;
				roots.Add(root);
			
				// Add a delayed explosion script
				DelayedExplosion d = root.gameObject.AddComponent<DelayedExplosion>();
				d.position = t;
				d.radius = mActiveAmmo.effectRadius;
				d.damage = damage;
				d.force = mActiveAmmo.blastForce;
				d.offset = 1.0f;
				d.type = mActiveAmmo.damageType;
				d.shieldMitigated = true;
				d.source = mUnit;
			}
		}
		else // Non-explosive collider
		{
			Unit enemy = ToolsUI.GetUnit(hit.transform);
			if (enemy != null) enemy.ApplyDamage(mUnit, damage, mActiveAmmo.damageType);
		}

		// Create a firing effect
		if (mActiveAmmo.firingPrefab != null)
		{
			Object.Instantiate(mActiveAmmo.firingPrefab, firingPoint.position, Quaternion.LookRotation(direction));
		}
		
		// Apply a knockback force if it's a strong enough rocket
		if (mActiveAmmo.knockbackForce != 0f)
		{
			Rigidbody rb = ToolsUI.GetRigidbody(transform);
			if (rb != null) rb.AddForceAtPosition(-direction * mActiveAmmo.knockbackForce * 1000f, firingPoint.position);
		}

		// No longer "about to hit"
		mWillFireOnEnemy = false;

		// Subtract the ammo
		if (mActiveAmmo.amount > 0)
		{
			if (--mActiveAmmo.amount == 0)
			{
				// Disable and delete
				mActiveAmmo.gameObject.SetActive(false);
				Destroy(mActiveAmmo.gameObject);

				// Update the ammo
				UpdateAmmo();
			}
		}
		return true;
	}
}
