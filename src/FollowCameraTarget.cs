using UnityEngine;

/// <summary>
/// Simple script you can attach to your objects that will be used as a target by the follow camera.
/// Having an object attached to the target makes it much easier to control the perceived target position.
/// </summary>

[AddComponentMenu("Scripts/Camera/Follow Camera Target")]
public class FollowCameraTarget : Photon.MonoBehaviour
{
	void OnEnable()
	{
		// Only the locally owned copy claims the camera; remote players' copies never do.
		if (photonView.isMine) 
		{
			FollowCamera.target = transform;
		}
	}

	void OnDisable() 
	{ 
		// Clears only if still this target, so a newer one is not wiped.
		if (photonView.isMine && FollowCamera.target == transform) 
		{
			FollowCamera.target = null;
		}
	}
}
