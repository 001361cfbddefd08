/*
 * Moves a rigidbody tank along its forward axis each physics step, using the sum of a keyboard
 * speed (tanksVelocity) and a stick speed (josticVelocity) fed by GameControl.velosity. Steering
 * comes from both sources. When the tank tips too far, a coroutine checks again after 5 seconds
 * and asks core.photon.AmDestroy to remove it. inAir is set each step and cleared by collision
 * contact.
 */
using System.Collections;
using UnityEngine;


public class UnrialTankMovement : Photon.MonoBehaviour
{

		/// <summary>
		/// True unless OnCollisionStay ran since the last FixedUpdate, because the final line of
		/// FixedUpdate sets it again.
		/// </summary>
		public bool inAir;
		public float inertion;
		private float moveAcceleration = 10f;
		private float moveDecceleration = -20f;
		public float maxSpeed = 10f;
		private float rotSpeed = 90;
		private float jitControl = 0.05f;

		private bool destroystart;
		public  float tanksVelocity = 1f;
		public  float josticVelocity = 1f;
		public float upAngle = 1;
		public float angle;

		public Transform[] Wheels;
		public float leftTrackTextureOffset;
		public void OnCollisionStay (Collision collisionInfo)
		{
				inAir = false;

		}

		/// <summary>
		/// FixedUpdate starts this on every tipped step; destroystart makes extra calls exit, so
		/// only one 5-second check is pending. It destroys only if upAngle is still below 0.2.
		/// </summary>
		IEnumerator startDestroy ()
		{
				if (!destroystart) {
						destroystart = true;

						yield return new WaitForSeconds (5);
						if (upAngle < 0.2f) {
								core.photon.AmDestroy (photonView.owner, null);
						}

						destroystart = false;
				} else
						yield break;

		}

		private void FixedUpdate ()
		{
				Quaternion startRotation = rigidbody.transform.rotation;
				// Both speeds fall by 0.1 per step, the keyboard speed only while airborne.
				if (inAir) {
						if (tanksVelocity > 0) {
								tanksVelocity -= 0.1f;
						} else {
								tanksVelocity += 0.1f;
						}
				}

				if (josticVelocity > 0) {
						josticVelocity -= 0.1f;
				} else {
						josticVelocity += 0.1f;
				}
	
				// upAngle is the cosine of the tilt from vertical; below 0.2 the tank stops
				// moving.
				upAngle = Vector3.Dot (transform.up, Vector3.up);
				if (upAngle > 0.2f) {
						// At a 0.02 s step with speeds 10 and 0, the tank moves 0.2 units.
						Vector3 moveDirection = rigidbody.transform.TransformDirection (Vector3.forward);
						Vector3 newPosition = rigidbody.position
								+ moveDirection * tanksVelocity * Time.fixedDeltaTime
								+ moveDirection * josticVelocity * Time.fixedDeltaTime;
						rigidbody.MovePosition (newPosition);
				} else {
						StartCoroutine (startDestroy ());
				}
				// y -- Forvard Bac
				if (GameControl.velosity.y > 0 && josticVelocity <= maxSpeed) {
						// The extra 0.1 cancels the decay above; with y = 1 and a 0.02 s step the
						// gain is 0.3, or 0.2 net.
						josticVelocity += GameControl.velosity.y * moveAcceleration * Time.fixedDeltaTime + 0.1f;
				}
				if (GameControl.velosity.y < 0 && josticVelocity >= -maxSpeed) {
						josticVelocity += GameControl.velosity.y * moveAcceleration * Time.fixedDeltaTime - 0.1f;
				}
				//crossplatform
				if (GameControl.velosity.x != 0) {
						// Steering flips sign when josticVelocity isn't positive, so turns mirror
						// in reverse.
						if (josticVelocity > 0) {
								float controlRotation = (GameControl.velosity.x) * rotSpeed * 2 * Time.fixedDeltaTime;
								rigidbody.MoveRotation (rigidbody.rotation * Quaternion.Euler (0, controlRotation, 0));
						} else {
								float controlRotation = (GameControl.velosity.x) * -rotSpeed * 2 * Time.fixedDeltaTime;
								rigidbody.MoveRotation (rigidbody.rotation * Quaternion.Euler (0, controlRotation, 0));
						}
				}
		
				// Cleared after use, so a stick value acts for one step unless it is written
				// again.
				GameControl.velosity = Vector2.zero;
				// Speeds within ±jitControl snap to zero.
				if (tanksVelocity <= jitControl && tanksVelocity >= -jitControl) {
						tanksVelocity = 0f;
				}
				// Deceleration (20) brings the speed back to zero twice as fast as acceleration
				// (10) builds it.
				if (Input.GetKey (KeyCode.UpArrow) || Input.GetKey (KeyCode.W)) {
						if (tanksVelocity <= maxSpeed) {
								tanksVelocity += moveAcceleration * Time.fixedDeltaTime;
						}
				} else if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
						if (tanksVelocity >= -maxSpeed) {
								tanksVelocity -= moveAcceleration * Time.fixedDeltaTime;
						}
				} else if (tanksVelocity > 0) {
						tanksVelocity += moveDecceleration * Time.fixedDeltaTime;
				} else if (tanksVelocity < 0) {
						tanksVelocity -= moveDecceleration * Time.fixedDeltaTime;
				}

				if (Vector3.Dot (transform.up, Vector3.up) > 0.0f) {
			    
						// Forward turns apply yaw in world space on top of startRotation; when S
						// or Down is held, the directions swap.
						if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A)) {
								if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
										float controlRotation = (rotSpeed) * Time.fixedDeltaTime;
										rigidbody.MoveRotation (rigidbody.rotation * Quaternion.Euler (0, controlRotation, 0));
								} else {
										Quaternion controlRotation = Quaternion.Euler (0, (-rotSpeed) * Time.fixedDeltaTime, 0);
										rigidbody.MoveRotation (controlRotation * startRotation);
								}
						}
						if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.D)) {
								if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
										Quaternion controlRotation = Quaternion.Euler (0, (-rotSpeed) * Time.fixedDeltaTime, 0);
										rigidbody.MoveRotation (controlRotation * startRotation);
								} else {
										Quaternion controlRotation = Quaternion.Euler (0, (rotSpeed) * Time.fixedDeltaTime, 0);
										rigidbody.MoveRotation (controlRotation * startRotation);
								}
				
						}
				}

		
		
				if (Wheels != null) {
						for (int i = 0; i < Wheels.Length; i++) {
								// leftTrackTextureOffset acts as a fraction of a full turn around
								// each wheel's X axis.
								Wheels [i].localRotation = Quaternion.Euler (Wheels [i].localRotation.y + leftTrackTextureOffset * 360f, 0f, 0f);
						}
				}

				// Stays true into the next step unless a collision contact is reported first.
				inAir = true;
	
		}
	
}
