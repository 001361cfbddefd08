// Stand-in for the Detonator explosion package's DetonatorComponent base.
using UnityEngine;

/// <summary>
/// One part of an explosion. It runs only when on and when its detailThreshold is not above the detail.
/// </summary>

public abstract class DetonatorComponent : MonoBehaviour
{
    public bool on = true;
    public float detail = 1f;
    public float detailThreshold = 0f;
    public float explodeDelayMin = 0f;
    public float explodeDelayMax = 0f;

    public virtual void Init () { }
    public virtual void Explode () { }
}
