	using UnityEngine;

	/// <summary>
	/// Camera logic on a script allows you to add additional functionality. Of course it's also possible to create
	/// new cameras, or to completely replace the existing system with your own.
	/// </summary>
	[AddComponentMenu("Scripts/Camera/Follow")]
	public class FollowCamera : MonoBehaviour
	{
		public int cameraPosition = 0;

		public float pitch = 45f;
		public float defaultZoom = 25f;
		public float autoZoomOut = 25f;
		public float followSpeed = 5.0f;
		public float turnSpeed = 2.0f;
		public float zoomSpeed = 2.0f;
		public float sensitivityX = 15F;
		public float sensitivityY = 15F;
		public float minimumX = -360F;
		public float maximumX = 360F;
		public float minimumY = -60F;
		public float maximumY = 60F;
		/// <summary>
		/// Static so every FollowCamera shares one target, and FollowCameraTarget can set it
		/// without a reference to the camera.
		/// </summary>
		public static Transform mTarget;
		public Vector3 mPosition;
		float rotationY = -26;
		private Vector2 mVelocity;
		
		private float mCurrentZoom;
		private float currentDistance;
		private bool pause;
		private bool mEscape;
		/// <summary>
		/// Target transform.
		/// </summary>

		static public Transform target { get { return mTarget; } set { mTarget = value; } }

		/// <summary>
		/// Initialize the position and zoom.
		/// </summary>

		void Start ()
		{
			// With no target yet, mPosition stays at its default and the camera later glides in
			// from there.
			if (mTarget != null) mPosition = mTarget.position;
			mCurrentZoom = defaultZoom;
		}

		// A key press lasts one frame, which may hold no physics step or several: Update keeps it for the next step.
		void Update () { if (Input.GetKeyDown(KeyCode.Escape)) mEscape = true; }

		/// <summary>
		/// Consume the zoom commands and update the distance and angles for a new position.
		/// </summary>

		void FixedUpdate ()
		{
			bool escape = mEscape;
			mEscape = false;
			// The camera moves only while a target exists and cameraPosition is 0.
			if (mTarget != null && cameraPosition == 0) {
				// Without ngui.gui, Escape toggles pause; otherwise pause simply mirrors
				// buttonPanel.Visible.
				if(ngui.gui == null) {
					if(escape) {
						pause = !pause;
					}
				} else {
					pause = ngui.gui.buttonPanel.Visible;
				}

				if(pause) {
					Screen.lockCursor = false;
				} else {	
					float yRotation = transform.localEulerAngles.y + (GameControl.screenRotation.x*3);
					//Point camera by mouse	
					if(GameControl.gragCamera.x > 0) {
						rotationY += GameControl.gragCamera.x;
						// Pitch stays within minimumY..maximumY (-60..60 by default) and is
						// applied negated.
						rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
						transform.localEulerAngles = new Vector3(-rotationY, yRotation, 0);
					} else { 
						transform.localEulerAngles = new Vector3(-rotationY, yRotation, 0);
					}

					// Cleared only when not paused, so rotation gathered during a pause is applied
					// on resume.
					GameControl.screenRotation = Vector2.zero;
				}

				// Calculate summary position
				Vector3 position = mTarget.position + new Vector3(0, 3, 0);

				// Remember certain values
				mCurrentZoom -= Input.GetAxis("Mouse ScrollWheel") * 4;
				// Starts at the full zoom each step; the raycast below may only shorten it.
				currentDistance = mCurrentZoom;
					
				GameControl.gragCamera = Vector2.zero;

				// Calculate the backwards rotation
				Vector3 forward = transform.rotation * Vector3.forward;
				forward.Normalize();

				// Adjust the camera's distance
				RaycastHit hit;

				// The ray runs backwards from 3 units above the target. A hit at 8 with zoom 25
				// gives distance 7.9, keeping the camera just in front of the obstacle.
				if (Physics.Raycast(position, -forward, out hit))
				{
					float adjusted = hit.distance - 0.1f;
					if (adjusted < currentDistance) currentDistance = adjusted;
				}

				// Calculate the final pitch and position values

				Vector3 flatForward = mTarget.rotation * Vector3.forward;
				flatForward.y = 0f;
				float pl = flatForward.magnitude;

				if (pl > 0.001f)
				{
					flatForward *= 1f / pl;
					Vector3 summaryAngle = Quaternion.LookRotation(flatForward).eulerAngles;
					summaryAngle.x = pitch + Mathf.Min(mCurrentZoom * 5f, 10.0f);
				}

				// forward is already unit length, so this adds 1/25 * 12 = 0.48 units along the
				// view.
				pl = forward.magnitude;

				if (pl > 0.001f)
				{
					forward *= 1f / pl;
					pl = Mathf.Clamp01(pl / 25f);
					position += forward * (pl * 12.0f);
				}
				// With a 0.02 s step and followSpeed 5, each step closes 10% of the gap.
				mPosition = Vector3.Lerp(mPosition, position, Time.fixedDeltaTime * followSpeed);

				// Position the camera
				transform.position = mPosition - transform.rotation * Vector3.forward * currentDistance;
			}
		}
	}
