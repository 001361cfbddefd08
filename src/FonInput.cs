/*
 * Turns a press-and-drag of the pointer into a static drag vector. While pressed, FixedUpdate lets
 * an anchor trail the mouse and sets fonInput to the mouse's offset from that anchor divided by
 * 200. Release clears anchor and vector and raises fire, and clickTime counts the press length.
 */
using UnityEngine;

public class FonInput : MonoBehaviour {

	bool isPsess;
	float mainPoseX;
	float mainPoseY;

	public static bool fire = false;

	public static Vector2 fonInput;
	public static Vector2 delta;
	
	public  float clickTime;
	void OnPress(bool isPressed){

				if (isPressed) {
						isPsess = true;
						fire = false;
						clickTime = 0;
				} else {
						isPsess = false;
						fire = true;
						mainPoseX = 0;
						mainPoseY = 0;
						fonInput = Vector2.zero;
				}
		}
	void Update () {
				if (isPsess) {
						clickTime += Time.deltaTime;
				}
		}
	void FixedUpdate () {
				if (isPsess) {
						// Zero marks the anchor as unset, so the first step snaps it to the mouse;
						// an anchor at 100 with the mouse at 300 gives 1.
						if (mainPoseX == 0) {
								mainPoseX = Input.mousePosition.x;
						} else {
								mainPoseX = Mathf.Lerp (mainPoseX, Input.mousePosition.x, Time.deltaTime * 5f);
						}
						if (mainPoseY == 0) {
								mainPoseY = Input.mousePosition.y;
						} else {
								mainPoseY = Mathf.Lerp (mainPoseY, Input.mousePosition.y, Time.deltaTime * 5f);
						}
		
						fonInput.x = (-mainPoseX + Input.mousePosition.x) / 200;
						fonInput.y = (-mainPoseY + Input.mousePosition.y) / 200;
				}
		}
}
