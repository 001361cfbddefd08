using UnityEngine;

/// <summary>
/// The Main Camera is responsible for converting world coordinates to screen coordinates via the 'main' camera.
/// </summary>

[AddComponentMenu("Scripts/Camera/Main")]
public class MainCamera : MonoBehaviour
{
	public static Color backgroundColor = Color.grey;
	static Camera mCam = null;

	static public Camera main { get { return mCam; } }
	static public Vector3 forward { get { return (mCam != null) ? mCam.transform.rotation * Vector3.forward : Vector3.forward; } }

	static public Vector2 GetScreenPos (Vector3 worldPos)
	{
		// (-1, -1) means no camera has been found yet.
		if (mCam == null) return new Vector2(-1f, -1f);

		Vector2 screenPos = mCam.WorldToScreenPoint(worldPos);
		// WorldToScreenPoint counts y from the bottom and GUI counts from the top. On a 1080 px
		// screen, y 1000 becomes 80.
		screenPos.y = Screen.height - screenPos.y;
		return screenPos;
	}

	/// <summary>
	/// Determine if the specified world position is within the bounds of the camera's view.
	/// </summary>

	static public bool IsVisible (Vector3 worldPos)
	{
		if (mCam == null) return false;

		Vector3 pt = mCam.WorldToViewportPoint(worldPos);

		if (pt.x < 0f || pt.x > 1f || pt.y < 0f || pt.y > 1f)
			return false;
		// Viewport z is the distance in world units in front of the camera, kept between the clip planes.
		if (pt.z < mCam.nearClipPlane || pt.z > mCam.farClipPlane)
			return false;

		return true;
	}

	/// <summary>
	/// Release the reference stored by this script.
	/// </summary>

	void OnDisable () { if (mCam != null) mCam = null; }

	/// <summary>
	/// Check the camera every fixed update to determine when it's ready to insert itself.
	/// </summary>

	void FixedUpdate ()
	{
		// If there is no camera found, try finding one
		if (mCam == null)
		{
			mCam = Camera.main;

			// If it's still not there then don't do anything more
			if (mCam != null)
			{
				// Parenting with an identity local transform makes the camera follow this object
				// exactly.
				mCam.transform.parent = transform;
				mCam.transform.localPosition = Vector3.zero;
				mCam.transform.localRotation = Quaternion.identity;
				mCam.transform.localScale = Vector3.one;
				mCam.backgroundColor = backgroundColor;
			}
		}
	}
}
