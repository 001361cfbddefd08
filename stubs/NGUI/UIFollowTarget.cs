// Stand-in for NGUI HUD Text's UIFollowTarget: keeps a UI object over a world target. Each frame the object is placed
// where the target is on the game camera's screen, in the UI camera's space.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	Camera mGameCamera;
	Camera mUICamera;

	void Start ()
	{
		mGameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
		mUICamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void Update ()
	{
		if (target == null || mGameCamera == null || mUICamera == null) return;
		Vector3 pos = mUICamera.ViewportToWorldPoint(mGameCamera.WorldToViewportPoint(target.position));
		pos.z = 0f;
		transform.position = pos;
	}
}
