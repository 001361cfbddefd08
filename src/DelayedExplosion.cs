using UnityEngine;

/// <summary>
/// Added to the root of each object caught in a blast. On its first update it applies the damage to the object's Unit
/// and the force to its rigidbody, both weaker with distance, then removes itself.
/// </summary>

public class DelayedExplosion : MonoBehaviour
{
	public Vector3 position;
	public float radius;
	public float damage;
	public float force;

	/// <summary>
	/// Upwards modifier of the explosion force.
	/// </summary>

	public float offset;
	public Ammunition.DamageType type;

	/// <summary>
	/// Whether shields soften the push.
	/// </summary>

	public bool shieldMitigated;
	public Unit source;

	void Start ()
	{
		Unit unit = GetComponent<Unit>();
		float push = force;

		if (unit != null)
		{
			float dist = Mathf.Max(0f, (unit.top - position).magnitude - unit.radius);
			float factor = (radius > 0f) ? 1f - Mathf.Clamp01(dist / radius) : 1f;
			float depleted = unit.ApplyDamage(source, damage * factor, type);
			if (shieldMitigated) push *= depleted;
		}

		if (rigidbody != null && push != 0f) rigidbody.AddExplosionForce(push, position, radius, offset);
		Destroy(this);
	}
}
