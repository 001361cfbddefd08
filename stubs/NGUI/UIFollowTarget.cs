// Stand-in for NGUI HUD Text's UIFollowTarget: keeps a UI object over a world target.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}
