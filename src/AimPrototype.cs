using UnityEngine;

/// <summary>
/// Base of the aiming scripts: holds the unit, its turret and the enemy it aims at.
/// </summary>

public class AimPrototype : MonoBehaviour
{
	protected Unit mEnemy;
	protected Unit mUnit;
	protected TurningTurret mTurret;

	/// <summary>
	/// Enemy currently aimed at, if any.
	/// </summary>

	public Unit enemy { get { return mEnemy; } }

	/// <summary>
	/// Unit that does the aiming.
	/// </summary>

	public Unit unit { get { return mUnit; } }

	/// <summary>
	/// Find the unit and its turret. Called from the derived script's Start.
	/// </summary>

	protected void OnStart ()
	{
		mUnit = ToolsUI.GetUnit(transform);
		mTurret = mUnit.GetComponentInChildren<TurningTurret>();
	}
}
