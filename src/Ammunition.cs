using UnityEngine;

/// <summary>
/// Ammunition used by the turret it is attached under. Different damage types affect shields and armor differently (see Unit.ApplyDamage).
/// </summary>

[AddComponentMenu("Scripts/Turret/Ammunition")]
public class Ammunition : MonoBehaviour
{
	public enum DamageType
	{
		Explosive,
		Piercing,
		Electric,
	}

	public DamageType damageType = DamageType.Explosive;

	/// <summary>
	/// Rounds left. A negative amount never runs out.
	/// </summary>

	public int amount = -1;
	public float rechargeTime = 1f;
	public float minDamage = 50f;
	public float maxDamage = 100f;
	public float normalRange = 40f;
	public float sniperRange = 80f;
	public GameObject explosionPrefab;
	public GameObject firingPrefab;

	/// <summary>
	/// Radius of the blast. Zero means only the unit that was hit takes the damage.
	/// </summary>

	public float effectRadius = 0f;
	public float blastForce = 0f;
	public float knockbackForce = 0f;

	/// <summary>
	/// Color of the laser sight for the specified damage type.
	/// </summary>

	static public Color GetLaserColor (DamageType type)
	{
		if (type == DamageType.Electric) return new Color(0.3f, 0.6f, 1f, 1f);
		if (type == DamageType.Piercing) return new Color(1f, 0.9f, 0.2f, 1f);
		return new Color(1f, 0.3f, 0f, 1f);
	}
}
