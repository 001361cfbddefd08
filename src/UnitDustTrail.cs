using UnityEngine;

/// <summary>
/// Attach this script to any object that has a hover vehicle attached. Requres the particle emitter to fire based on velocity.
/// </summary>

[AddComponentMenu("Scripts/Unit/Dust Trail")]
[RequireComponent(typeof(ParticleEmitter))]
public class UnitDustTrail : MonoBehaviour
{
	Vehicle mVehicle;
	TankMovement mTank;
	ParticleEmitter mEmitter;

	/// <summary>
	/// Velocity at which the dust trail emits at full speed.
	/// </summary>
	
	public float emitFullVelocity = 20f;

	void Start ()
	{
		Unit unit = ToolsUI.GetUnit(transform);
		mVehicle = unit.GetComponent<Vehicle>();
		mTank = unit.GetComponent<TankMovement>();
		mEmitter = GetComponent<ParticleEmitter>();
	}

	void FixedUpdate ()
	{
		if (mTank != null && mTank.enabled)
		{
			mEmitter.maxEnergy = mEmitter.minEnergy * Mathf.Abs(mTank.drive);
		}
		else if (mVehicle != null && mVehicle.enabled)
		{
			mEmitter.maxEnergy = mEmitter.minEnergy * Mathf.Min(1f, mVehicle.velocity / emitFullVelocity);
		}
	}
}
