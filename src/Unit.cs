using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attaching this script to an object will make it a target for the weapon scripts such as Ammunition.
/// </summary>

[AddComponentMenu("Scripts/Unit/Unit")]
public class Unit : Photon.MonoBehaviour
{
	/// <summary>
	/// Delegate that's called when another unit damages or is damaged by this unit.
	/// </summary>

	public delegate void OnDamageCallback (Unit enemy);

	/// <summary>
	/// Different factions will attack each other on sight.
	/// </summary>

	public int faction;

	/// <summary>
	/// Faction numbers the scripts name: 1 and 2 are the sides a player's tank takes (Unit.Start puts group 2 in 2 and
	/// everyone else in 1), -1 is no faction and 3 is everyone against everyone.
	/// </summary>

	public static class Faction
	{
		public const int Player = 1;
		public const int PlayerAlly = 2;
	}

	/// <summary>
	/// Maximum health.
	/// </summary>

	public int baseHealth = 1000;

	/// <summary>
	/// Maximum shield health.
	/// </summary>

	public int baseShields = 0;

	/// <summary>
	/// Concrete absorbs electric and piercing damage, but takes double as much from explosives.
	/// </summary>

	public bool madeFromConcrete = false;
	
	public GameObject explosionPrefab;
	
	public Texture2D radarIcon;

	public bool isImportant = false;
	
	public List<OnDamageCallback> onDamagedUnit = new List<OnDamageCallback>();
	public List<OnDamageCallback> onDamagedBy = new List<OnDamageCallback>();
	public List<OnDamageCallback> onDestroyedUnit = new List<OnDamageCallback>();
	public List<OnDamageCallback> onDestroyedBy = new List<OnDamageCallback>();
	
	public bool useHp = false;
	
	public bool useGuard = false;
	
	public bool useExpl = false;
	
	public bool useSpeed = false;

	// Used to generate semi-random check values
	
	static RandomGenerator mRand = new RandomGenerator();
	
	/// The list of currently active units
	public static List<Unit> list = new List<Unit>();
	
	public float mCurrentHealth = 0.0f;
	
	public float mCurrentShields = 0.0f;
	
	float mRegenStart = 0f;
	
	Vector3 mLocalCenter;
	
	float mRadius = 0.0f;
	
	float mLastVisible = 0.0f;
	
	float mNextCheck = 0f;
	
	public PhotonPlayer photonPlayer;
	
	/// <summary>
	/// Current health.
	/// </summary>

	public float currentHealth { get { return mCurrentHealth; } }
	
	/// <summary>
	/// Health percentage (0-1 range).
	/// </summary>

	public float healthPercent	{ get { return (baseHealth > 0) ? Mathf.Clamp01(mCurrentHealth / baseHealth) : 0f; } }

	/// <summary>
	/// Current shields.
	/// </summary>

	public float currentShields { get { return mCurrentShields; } }

	/// <summary>
	/// Shield percentage (0-1 range).
	/// </summary>

	public float shieldsPercent { get { return (baseShields > 0) ? Mathf.Clamp01(mCurrentShields / baseShields) : 0f; } }
	
	/// <summary>
	/// Time at which the unit was last visible
	/// </summary>

	public float lastVisibleTime { get { return mLastVisible; } }

	/// <summary>
	/// Checks to see if the unit was recently damaged and is not regenerating yet.
	/// </summary>

	public bool isInCombat { get { return mRegenStart > Time.time; } }
	
	/// <summary>
	/// Marks the unit as visible right now.
	/// </summary>

	public void MarkAsVisible () { mLastVisible = Time.time; }
	
	/// <summary>
	/// Center of the unit estimated from bounds calculations.
	/// </summary>

	public Vector3 top { get { return transform.position + (transform.rotation * mLocalCenter); } }

	/// <summary>
	/// Radius of the entire object.
	/// </summary>

	public float radius	{ get { return mRadius; } }
	
	void OnEnable () { list.Add(this); mLastVisible = Time.time; }
	
	void OnDisable () { list.Remove(this); }
	
	void Start ()
	{
		gameObject.AddComponent<SpinWithMouse>();
		if (photonView != null)
		{
			photonPlayer = photonView.owner;
		}
		
		foreach (MyPlayer m in core.photon.playersList)
		{
			if (m.photonPlayer == photonView.owner)
			{
				if (m.group == 2)
				{
					faction = 2;
				}
				else
				{
					faction = 1;
				}

				if (core.photon.gameType == 1)
				{
					faction = 3;
				}
			}
		}
		
		mCurrentHealth = baseHealth;
		mCurrentShields = baseShields;
		
		// Unit's center is recalculated at start, not when it's awake,
		// since some attached components may move the object around in Awake.

		var bnds = ToolsUI.CalculateWorldBounds(transform);
		mLocalCenter = bnds.center - transform.position;
		mLocalCenter = Quaternion.Inverse(transform.rotation) * mLocalCenter;
		var ext = bnds.extents;
		ext.y = 0f;
		mRadius = ext.magnitude / 1.4f;
		
		ProceduralMission pm = ProceduralMission.Instance;

		if (pm != null) pm.SetupObjectives(this);
	}
	
	void SetParameters()
	{
		photonView.RPC("SetParam", PhotonTargets.AllBuffered, ngui.gui.upgrade.Hp, ngui.gui.upgrade.Guard, ngui.gui.upgrade.Speed,
			ngui.gui.upgrade.Max, ngui.gui.upgrade.Min, ngui.gui.upgrade.Reload);
	}
	
	[RPC]
	void SetParam(string _baseHealth, string _baseShields, string _speed, string _max, string _min, string _reload)
	{
		Debug.Log(_baseHealth);
		baseHealth = int.Parse(_baseHealth);
		baseShields = int.Parse(_baseShields);
		gameObject.GetComponent<UnrialTankMovement>().maxSpeed = (10 * int.Parse(_speed))/1000f;
		gameObject.GetComponentInChildren<Ammunition>().maxDamage = int.Parse(_max);
		gameObject.GetComponentInChildren<Ammunition>().minDamage = int.Parse(_min);
		gameObject.GetComponentInChildren<Ammunition>().rechargeTime = float.Parse(_reload);
	}
	
	
	public void UseRasxod(RasxodComponent.typeRasxod currType)
	{
		if (currType == RasxodComponent.typeRasxod.hp)
		{
			print("Use HP");
			photonView.RPC("SetHP", PhotonTargets.All);
		}
		if (currType == RasxodComponent.typeRasxod.guard)
		{
			print("Use GUARD");
			photonView.RPC("SetGUARD", PhotonTargets.All);
		}
		if (currType == RasxodComponent.typeRasxod.exp)
		{
			print("Use Expl");
			photonView.RPC("SetExpl", PhotonTargets.All);
		}
		if (currType == RasxodComponent.typeRasxod.speed)
		{
			print("Use Speed");
			photonView.RPC("SetSpeed", PhotonTargets.All);
		}
	}
	
	[RPC]
	public System.Collections.IEnumerator SetHP()
	{
		useHp = true;
		mCurrentHealth = baseHealth;
		yield return new WaitForSeconds(10);
		useHp = false;
	}
	
	[RPC]
	public System.Collections.IEnumerator SetGUARD()
	{
		useGuard = true;
		mCurrentShields = baseShields;
		yield return new WaitForSeconds(10);
		useGuard = false;
	}
	
	[RPC]
	public System.Collections.IEnumerator SetExpl()
	{
		if (!useExpl)
		{
			useExpl = true;
			gameObject.GetComponentInChildren<TurningTurret>().useDamage = 100;
			yield return new WaitForSeconds(30);
			if (gameObject != null)
			{
				gameObject.GetComponentInChildren<TurningTurret>().useDamage = 0;
			}
			useExpl = false;
		}
		
	}
	
	[RPC]
	public System.Collections.IEnumerator SetSpeed()
	{
		if (!useSpeed)
		{
			useSpeed = true;
			gameObject.GetComponent<UnrialTankMovement>().maxSpeed += 5;
			yield return new WaitForSeconds(30);
			if (gameObject != null)
			{
				gameObject.GetComponent<UnrialTankMovement>().maxSpeed -= 5;
			}
			useSpeed = false;
		}
		
	}
	
	void OnDestroy()
	{
		StopCoroutine("SetSpeed");
		StopCoroutine("SetExp");
		StopCoroutine("SetGUARD");
		StopCoroutine("SetHP");
	}
	
	void FixedUpdate ()
	{
		if (transform.position.y < -100f)
		{
			core.photon.AmDestroy(photonView.owner, null);
		}

		Regenerate(0f, Time.fixedDeltaTime * baseShields * 0.2f);

		if (mNextCheck < Time.time)
		{
			// NOTE: Visibility is checked at semi-random intervals rather than every frame
			mNextCheck = Time.time + 0.1f + 0.1f * mRand.GenerateFloat();
			if (MainCamera.IsVisible(transform.position)) mLastVisible = Time.time;
		}

		// The game panel shows the player's own tank
		if (gameObject == core.photon.Player)
		{
			parameters.currentHp = mCurrentHealth;
			parameters.currentGuard = mCurrentShields;
		}
	}

	void DestroySelf ()
	{
		if (photonView.owner == PhotonNetwork.player)
		{
			PhotonNetwork.Destroy(gameObject);
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Regenerate the unit's health and shields.
	/// The return value is whether the unit regenerated and is still alive.
	/// </summary>

	public bool Regenerate (float hp, float sp)
	{
		if (mRegenStart < Time.time)
		{
			mCurrentHealth = Mathf.Min(mCurrentHealth + hp, baseHealth);
			mCurrentShields = Mathf.Clamp(mCurrentShields + sp, 0f, baseShields);
			
			if (mCurrentHealth < 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Apply the specified damage from the specific source.
	/// The return value is the depleted fraction of shields (1 if the unit has no shields).
	/// </summary>

	public float ApplyDamage (Unit damageSource, float damage, Ammunition.DamageType type)
	{

		if (PhotonNetwork.isMasterClient)
		{
			if (damageSource == null)
			{
				return 0;
			}

			if (faction == damageSource.faction && faction != 3)
			{
				return 0f;
			}
			
			if (damageSource == this)
			{ 
				return 0f;
			}
			
			if (damage > 0 && mCurrentHealth > 0)
			{
				mLastVisible = Time.time;
				mRegenStart = mLastVisible + 5f;
				
				float diffusion = 0f;
				float shieldDamage = 1f;
				float armorDamage = 1f;
				
				if (type == Ammunition.DamageType.Electric)
				{
					// Electric damage hits shields twice as hard
					shieldDamage = 2.0f;
					armorDamage = madeFromConcrete ? 0f : 0.35f;
				}
				else if (type == Ammunition.DamageType.Piercing)
				{
					// Piercing projectiles get diffused by shields
					diffusion = 0.1f;
					shieldDamage = 0.35f;
					armorDamage = madeFromConcrete ? 0.35f : 2f;
				}
				else if (type == Ammunition.DamageType.Explosive)
				{
					shieldDamage = 0.35f;
					
					if (madeFromConcrete)
					{
						armorDamage = 2f;
					}
				}
				
				float shieldDamageTaken = damage * (1f - diffusion) * shieldDamage;
				float armorBypass = damage * diffusion;
				float newShields = mCurrentShields - Mathf.Max(0f, mCurrentShields - shieldDamageTaken);
				float realArmorDamage = armorBypass + Mathf.Max(0f, shieldDamageTaken - newShields) / shieldDamage;
				
				realArmorDamage *= armorDamage;
				
				
				if (photonView != null)
				{
					if (PhotonNetwork.isMasterClient)
					{
						if (photonView != null)
						{
							photonView.RPC("NetDamage", PhotonTargets.All, newShields, realArmorDamage, damageSource.photonPlayer);
						}
					}
				}

				foreach (OnDamageCallback callback in damageSource.onDamagedUnit) callback(this);
				foreach (OnDamageCallback callback in onDamagedBy) callback(damageSource);
				if (mCurrentHealth <= 0f)
				{
					foreach (OnDamageCallback callback in damageSource.onDestroyedUnit) callback(this);
					foreach (OnDamageCallback callback in onDestroyedBy) callback(damageSource);
				}
				
				return (baseShields > 0) ? 1f - mCurrentShields / baseShields : 1f;
			}
		}
		return 0f;
	}
	
	[RPC]
	void NetDamage(float damageToShields, float armorDamage, PhotonPlayer killer)
	{
		mCurrentShields = Mathf.Max(0, mCurrentShields - damageToShields);
		mCurrentHealth -= armorDamage;
		if (damageToShields > 0)
		{
			SCT.Print(gameObject, "-" + Mathf.RoundToInt(damageToShields), new Color(0.3f, 0.6f, 1f, 1f));
		}
		SCT.Print(gameObject, "-" + Mathf.RoundToInt(armorDamage), Color.red);
		if (mCurrentHealth <= 0)
		{
			if (explosionPrefab != null) Instantiate(explosionPrefab, transform.position, Quaternion.identity);

			if (photonView.isMine && gameObject == core.photon.Player)
			{
				core.photon.AmDestroy(photonView.owner, killer);
			}
			// Any other unit (the kit's) lets its respawner go and destroys itself
			else if (photonView.isMine) { BroadcastMessage("OnAboutToDestroy", null, SendMessageOptions.DontRequireReceiver); DestroySelf(); }
		}
		
		mLastVisible = Time.time;
		mRegenStart = mLastVisible + 5f;
	}

	/// <summary>
	/// Find the closest unit from the opposing faction. It must be within range given and, if requested,
	/// not hidden by terrain when seen from the given top position.
	/// </summary>

	static public Unit FindClosestEnemy (Vector3 top, float range, int faction, bool terrainVisibilityCheck)
	{
		if (faction < 0) return null;
		
		Unit closest = null;
		float minDist = range;
		
		foreach (Unit unit in list)
		{
			if ((unit.faction != faction || faction == 3 && unit.top != top) && unit.faction >= 0 && unit.baseHealth > 0)
			{
				Vector3 diff = unit.top - top;
				float dist = diff.magnitude;
				
				if (dist < minDist)
				{
					// Is this unit visible by terrain?
					if (!terrainVisibilityCheck || !Physics.Raycast(top, diff, dist, 256))
					{
						minDist = dist;
						closest = unit;
					}
				}
			}
		}
		return closest;
	}

	/// <summary>
	/// Check to see if the specified unit is present in the Unit list.
	/// </summary>

	static public bool IsValidUnit (Unit unit) { return unit != null && list.Contains(unit) && unit.gameObject.activeSelf; }
}
