// Stand-in for the Detonator explosion package's Detonator component.
using UnityEngine;

/// <summary>
/// Explosion root: sets off every DetonatorComponent on its object when the object is created.
/// </summary>

public class Detonator : MonoBehaviour
{
    void Start ()
    {
        foreach (DetonatorComponent c in GetComponents<DetonatorComponent>())
        {
            c.Init();
            c.Explode();
        }
    }
}
