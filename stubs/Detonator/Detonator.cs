// Stand-in for the Detonator explosion package's Detonator component.
using UnityEngine;

/// <summary>
/// Explosion root: sets off every DetonatorComponent on its object when the object is created, and removes the
/// object once the explosion is over.
/// </summary>

public class Detonator : MonoBehaviour
{
    public float destroyTime = 7f;

    void Start ()
    {
        Destroy(gameObject, destroyTime);
        foreach (DetonatorComponent c in GetComponents<DetonatorComponent>())
        {
            c.Init();
            c.Explode();
        }
    }
}
