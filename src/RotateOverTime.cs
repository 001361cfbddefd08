/*
 * Turns the object about its local axis at rotationsPerSecond full turns per second; for example,
 * 1 gives 360 degrees per second at any frame rate.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Unit/Rotate Over Time")]
public class RotateOverTime : MonoBehaviour
{
	public Vector3 axis = Vector3.up;
	public float rotationsPerSecond = 1f;

	void Update ()
	{
		Quaternion current = transform.localRotation;
		Quaternion rot = Quaternion.AngleAxis((Time.deltaTime * 360f * rotationsPerSecond), axis);
		transform.localRotation = current * rot;
	}
}
