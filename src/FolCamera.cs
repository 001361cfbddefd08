/*
 * Makes this object the FollowCamera target while enabled, clearing it on disable only if it is
 * still the target.
 */
using UnityEngine;

public class FolCamera : MonoBehaviour
{
    void OnEnable()
    {
        FollowCamera.target = transform;
    }

    void OnDisable()
    {
        if (FollowCamera.target == transform) 
        { 
             FollowCamera.target = null;
        }
    }
}
