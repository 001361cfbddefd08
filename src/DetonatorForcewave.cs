/*
 * Pushes and damages everything within a radius by attaching a DelayedExplosion, carrying the
 * blast settings, to each distinct root found, rather than applying force itself. Explode either
 * fires at once or arms a countdown that Update runs down before calling Explode again. The armed
 * flag keeps the random delay from being rolled again on those repeat calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replicates the impact of an explosion by attaching a DelayedExplosion to everything in range.
/// Calculates explosions on a per-root transform basis.
/// </summary>
[AddComponentMenu("Scripts/Detonator/Forcewave")]
[RequireComponent(typeof(Detonator))]
public class DetonatorForcewave : DetonatorComponent
{
    /// <summary>
    /// Passed on to each DelayedExplosion; hidden so it is set from code.
    /// </summary>
    [HideInInspector]
    public Unit source;

    public float explosionRadius = 20f;
    public float explosionDamage = 0f;
    public float explosionForce = 1000f;
    public float explosionBias = 5f;
    public Ammunition.DamageType damageType = Ammunition.DamageType.Explosive;
    public bool mitigatedByShields = true;

    /// <summary>
    /// True between arming a delay and firing; while true, Update counts down each frame.
    /// </summary>
    bool mDelayStarted;
    float mExplodeDelay;

    Vector3 mExplosionPos;

    public override void Init()
    {
    }

    void Update()
    {
        if (mDelayStarted)
        {
            mExplodeDelay -= Time.deltaTime;

            if (mExplodeDelay <= 0f)
            {
                Explode();
            }
        }
    }

    public override void Explode()
    {
        // Skipped when switched off or when the current detail level is below this component's
        // threshold; no delay is armed either.
        if (!on || detailThreshold > detail)
        {
            return;
        }

        if (!mDelayStarted)
        {
            // Rolled once per blast, uniformly between the inherited bounds: with min 0.5, max 1.5
            // and Random.value 0.4, the wait is 0.5 + 0.4 * 1.0 = 0.9 seconds.
            mExplodeDelay = explodeDelayMin + (Random.value * (explodeDelayMax - explodeDelayMin));
        }

        // A delay of zero or less fires in this same call; otherwise the countdown is armed and
        // Update calls back once it drops to zero.
        if (mExplodeDelay <= 0f)
        {
            // Taken when firing, not when armed, so a moving detonator blasts from where it is
            // after the delay.
            mExplosionPos = transform.position;

            float radius = explosionRadius;

            // Only colliders on the layers in this fixed mask are found.
            Collider[] colliders = Physics.OverlapSphere(mExplosionPos, radius, 1537);

            List<Transform> roots = new List<Transform>();
            foreach (Collider hit in colliders)
            {
                if (hit.collider is WheelCollider)
                {
                    continue;
                }

                if (hit.collider.name.Contains("(Clone)"))
                {
                    continue;
                }

                // Several colliders of one object share a root; tracking roots gives each object
                // one DelayedExplosion per blast, so its collider count does not multiply force
                // and damage.
                Transform root = ToolsUI.GetLikelyRoot(hit.transform);
                if (roots.Contains(root))
                {
                    continue;
                }
                roots.Add(root);

                DelayedExplosion script = root.gameObject.AddComponent<DelayedExplosion>();
                script.position = mExplosionPos;
                script.radius = radius;
                script.damage = explosionDamage;
                script.force = explosionForce;
                script.offset = explosionBias;
                script.type = damageType;
                script.shieldMitigated = mitigatedByShields;
                script.source = source;
            }

            // Reset so a later Explode call rolls a fresh delay.
            mDelayStarted = false;
            mExplodeDelay = 0f;
        }
        else
        {
            mDelayStarted = true;
        }
    }
}
