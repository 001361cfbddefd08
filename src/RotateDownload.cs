/*
 * Spins the object about its Z axis at 1000 degrees per second, wrapping the angle past -360.
 */
using UnityEngine;

public class RotateDownload : MonoBehaviour {
	
	float angle = 0;
	
	void Update() {
		angle -= Time.deltaTime * 1000f;
		if(angle < -360)
			angle += 360;
		gameObject.transform.eulerAngles = new Vector3(0, 0, angle);
	}
}
