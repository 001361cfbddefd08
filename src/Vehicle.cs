/*
 * Drives a wheeled vehicle on a Rigidbody. The first physics step with a non-kinematic body builds
 * four WheelColliders from the assigned wheel transforms. Each later step turns the public
 * steering, acceleration and brake inputs into gear changes, motor and brake torque and steering
 * angles. An engine RPM is smoothed from the driven wheels' rpm times the gear ratio, and it
 * drives both the automatic shifting and a torque factor taken from an efficiency table. The
 * visible wheels are spun and lowered to follow their colliders, and an optional AudioSource's
 * pitch follows the engine RPM.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Unit/Vehicle")]
public class Vehicle : MonoBehaviour
{
    /// <summary>
    /// Setting true makes the body non-kinematic, which is what lets FixedUpdate run; the getter
    /// also needs the GameObject to be active.
    /// </summary>
    public bool isActive { get { return gameObject.activeSelf && !mRigidbody.isKinematic; } set { if (mRigidbody.isKinematic != !value) mRigidbody.isKinematic = !value; } }
    /// <summary>
    /// Speed in units per second, or 0 before Start has cached the Rigidbody.
    /// </summary>
    public float velocity { get { return (mRigidbody != null) ? mRigidbody.velocity.magnitude : 0f; } }

    /// <summary>
    /// Used both for which axles are driven and which steer: Front or Back selects one axle, All
    /// selects both.
    /// </summary>
    public enum JWheelDrive
    {
        Front,
        Back,
        All
    }

    public Transform wheelFR;
    public Transform wheelFL;
    public Transform wheelBR;
    public Transform wheelBL;
    public float suspensionDistance = 0.15f;
    public float springs = 900f;
    public float dampers = 45f;
    public float wheelRadius = 0.375f;
    public float torque = 400f;
    public float brakeTorque = 3500f;
    public float wheelWeight = 60f;
    public Vector3 shiftCentre = new Vector3(0f, -0.5f, 0f);
    public float maxSteerAngle = 20f;
    public JWheelDrive wheelDrive = JWheelDrive.All;
    public JWheelDrive wheelTurning = JWheelDrive.All;
    float mShiftDownRPM = 1500f;
    float mShiftUpRPM = 2500f;
    float mIdleRPM = 500f;
    public float forwardTraction = 0.9f;
    public float sidewaysTraction = 0.9f;
    public float velocityTurnTraction = .1f;
    public float velocityTurnReduction = .5f;
    /// <summary>
    /// x is the speed where the loss begins and y the speed where it is complete; y must be greater
    /// than x or the factor divides by zero or flips sign.
    /// </summary>
    public Vector2 velocityTractionLoss = new Vector2(10f, 25f);
    public Vector2 velocityTurningLoss = new Vector2(15f, 30f);

    /// <summary>
    /// Index 0 is reverse, where the negative ratio reverses motor torque; 1 is first gear, which
    /// mCurrentGear starts in.
    /// </summary>
    float[] gears = new float[] { -15f, 15f, 6f, 4.5f, 3f, 2.5f };
    public float pitchVariance = .3f;
    float[] mEfficiencyTable = new float[]
    {
        0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1f, 1f, 0.95f, 0.8f, 0.7f, 0.6f, 0.5f, 0.45f, 0.4f, 0.36f, 0.33f, 0.3f, 0.2f, 0.1f, 0.05f
    };
    /// <summary>
    /// Table lookup is mCurrentRPM / 250 truncated, so 1800 RPM reads index 7.
    /// </summary>
    float mEfficiencyTableStep = 250f;
    [HideInInspector]
    public float averageRPM;

    [HideInInspector]
    public float steering;
    [HideInInspector]
    public float acceleration;
    /// <summary>
    /// Scales brakeTorque on every wheel; FixedUpdate also writes 1 here when the input opposes the
    /// direction of travel.
    /// </summary>
    [HideInInspector]
    public float brake;
    private AudioSource mAudioSource;
    /// <summary>
    /// Shifts are ignored until this time: 1 s after an upshift, 0.1 s after a downshift.
    /// </summary>
    float mShiftDelay;
    float mWantedRPM;
    float mCurrentRPM;
    int mCurrentGear = 1;
    Rigidbody mRigidbody;
    /// <summary>
    /// Stays null until the first non-kinematic FixedUpdate, which calls SetupWheels.
    /// </summary>
    WheelData[] mWheels;
    Vector3 mCenterOfMass;

    /// <summary>
    /// The collider goes on a new child object, so the visual wheel can be moved separately each
    /// step; unassigned wheels throw.
    /// </summary>
    WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor)
    {
        if (wheel == null)
        {
            throw new System.Exception("wheel not connected to script!");
        }

        WheelData T = new WheelData();
        GameObject go = new GameObject("WheelCollider");
        go.transform.parent = transform;
        go.transform.position = wheel.position;
        go.transform.localRotation = wheel.localRotation;
        WheelCollider col = go.AddComponent<WheelCollider>();
        col.motorTorque = 0f;
        T.transform = wheel;
        T.go = go;
        T.col = col;
        // Local position on the vehicle, used each step as the base for placing the visual wheel.
        T.startPos = go.transform.localPosition;
        T.maxSteer = maxSteer;
        T.motor = motor;
        return T;
    }

    public void StopMovement()
    {
        mCurrentGear = 1;
        mCurrentRPM = 0f;
        mRigidbody.velocity = Vector3.zero;
    }

    public void ShiftUp()
    {
        float now = Time.timeSinceLevelLoad;
        if (now < mShiftDelay)
        {
            return;
        }
        if (mCurrentGear < gears.Length - 1)
        {
            mCurrentGear++;
            mShiftDelay = now + 1f;
        }
    }

    public void ShiftDown()
    {
        float now = Time.timeSinceLevelLoad;
        if (now < mShiftDelay)
        {
            return;
        }
        if (mCurrentGear > 0)
        {
            mCurrentGear--;
            mShiftDelay = now + 0.1f;
        }
    }

    void Start()
    {
        // Must run before FixedUpdate, which reads mRigidbody without a null check.
        mRigidbody = rigidbody;
        mAudioSource = GetComponent<AudioSource>();
    }

    void SetupWheels()
    {
        mWheels = new WheelData[4];
        bool frontMotor = wheelDrive != JWheelDrive.Back;
        bool backMotor = wheelDrive != JWheelDrive.Front;
        bool frontSteer = wheelTurning != JWheelDrive.Back;
        bool backSteer = wheelTurning != JWheelDrive.Front;
        // When both axles steer, each gets half the angle, and the rear sign is negated: 20 gives
        // 10 at the front and -10 at the rear.
        float steerAngle = frontSteer && backSteer ? maxSteerAngle * 0.5f : maxSteerAngle;
        mWheels[0] = SetWheelParams(wheelFR, frontSteer ? steerAngle : 0f, frontMotor);
        mWheels[1] = SetWheelParams(wheelFL, frontSteer ? steerAngle : 0f, frontMotor);
        mWheels[2] = SetWheelParams(wheelBR, backSteer ? (-steerAngle) : 0f, backMotor);
        mWheels[3] = SetWheelParams(wheelBL, backSteer ? (-steerAngle) : 0f, backMotor);
        foreach (WheelData T in mWheels)
        {
            WheelCollider col = T.col;
            col.suspensionDistance = suspensionDistance;
            JointSpring tSpring = col.suspensionSpring;
            tSpring.spring = springs;
            tSpring.damper = dampers;
            // JointSpring and WheelFrictionCurve are structs, so edited copies must be assigned
            // back.
            col.suspensionSpring = tSpring;
            col.radius = wheelRadius;
            col.mass = wheelWeight;
            WheelFrictionCurve tFFriction = col.forwardFriction;
            tFFriction.asymptoteValue = 5000f;
            tFFriction.extremumSlip = 2f;
            tFFriction.asymptoteSlip = 20f;
            tFFriction.stiffness = forwardTraction;
            col.forwardFriction = tFFriction;

            tFFriction = col.sidewaysFriction;
            tFFriction.asymptoteValue = 7500f;
            tFFriction.asymptoteSlip = 2f;
            tFFriction.stiffness = sidewaysTraction;
            col.sidewaysFriction = tFFriction;
        }

        // Computed once and reapplied every step.
        mCenterOfMass = mRigidbody.centerOfMass + shiftCentre;
    }

    void FixedUpdate()
    {
        if (mRigidbody.isKinematic) return;
        if (mWheels == null)
        {
            SetupWheels();
        }

        mRigidbody.centerOfMass = mCenterOfMass;
        float deltaTime = Time.fixedDeltaTime;
        float acceleration = this.acceleration;
        float velocity = this.velocity;

        // Sideways traction is reduced with velocity
        float vel_factor = (velocity - velocityTractionLoss.x) / (velocityTractionLoss.y - velocityTractionLoss.x);
        vel_factor = 1f - Mathf.Clamp01(vel_factor);

        // Steering angle is reduced with velocity
        float turn_fector = (velocity - velocityTurningLoss.x) / (velocityTurningLoss.y - velocityTurningLoss.x);
        turn_fector = 1f - Mathf.Clamp01(turn_fector);

        averageRPM = 0f;
        foreach (WheelData wheel in mWheels)
        {
            averageRPM += wheel.col.rpm;
            WheelFrictionCurve fi = wheel.col.sidewaysFriction;
            fi.stiffness = Mathf.Lerp(sidewaysTraction * velocityTurnTraction, sidewaysTraction, vel_factor);
            wheel.col.sidewaysFriction = fi;

        }
        averageRPM /= mWheels.Length;

        // Accelerating in reverse gear moves to first gear, and above 2500 RPM shifts up;
        // otherwise below 1500 RPM in gear 2 or higher shifts down.
        if (acceleration > 0.001f && (mCurrentGear == 0 || mCurrentRPM > mShiftUpRPM))
        {
            ShiftUp();
        }
        else if (mCurrentRPM < mShiftDownRPM && mCurrentGear > 1)
        {
            ShiftDown();
        }
        // Negative input in first gear selects reverse; in higher gears it brakes instead.
        if (mCurrentGear > 0 && acceleration < -0.05f)
        {
            if (mCurrentGear == 1)
            {
                ShiftDown();
            }
            else
            {
                brake = 1f;
                mWantedRPM = 0f;
            }
        }
        else if (mCurrentGear > 0 && averageRPM < -60f && acceleration > 0.05f)
        {
            brake = 1f;
            mWantedRPM = 0f;
        }
        else
        {
            // Exponential smoothing toward 5500 times the input: full input from 0 gives 550, then
            // 1045.
            mWantedRPM = (5500f * acceleration * 0.1f) + (mWantedRPM * 0.9f);
        }

        float targetAvgRPM = 0f;
        int motorCount = 0;
        bool isGrounded = false;
        foreach (WheelData wheel in mWheels)
        {
            WheelHit info;
            WheelCollider col = wheel.col;
            if (wheel.motor)
            {
                targetAvgRPM += col.rpm;
                motorCount++;
            }
            // Collider rpm times 6 is degrees per second.
            wheel.rotation = Mathf.Repeat(wheel.rotation + (deltaTime * col.rpm * 6f), 360f);
            wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, col.steerAngle, 0f);
            Vector3 v = wheel.startPos;
            v.y -= col.radius * 0.5f;
            float targetHeight = 0;
            if (col.GetGroundHit(out info))
            {
                isGrounded |= wheel.motor;
            }
            else
            {
                // A wheel off the ground eases down by the suspension travel at a rate of ten
                // times the step time.
                targetHeight = suspensionDistance; // moved off wheel 
            }
            wheel.heightOffset = Mathf.Lerp(wheel.heightOffset, targetHeight, Mathf.Clamp01(Time.fixedDeltaTime * 10f));
            v.y -= wheel.heightOffset;
            wheel.transform.localPosition = v;
        }
        // With one driven wheel the sum is already the average, and with none it stays 0.
        if (motorCount > 1)
        {
            targetAvgRPM /= motorCount;
        }
        // Each step closes 5% of the gap: a 100 rpm driven-wheel average in first gear aims at
        // 1500.
        mCurrentRPM = (0.95f * mCurrentRPM) + (0.05f * Mathf.Abs(targetAvgRPM * gears[mCurrentGear]));
        if (mCurrentRPM > 5500f)
        {
            mCurrentRPM = 5500f;
        }
        // At the 5500 cap the index is 22, so it is clamped to the table's last entry.
        int index = (int)(mCurrentRPM / mEfficiencyTableStep);
        if (index >= mEfficiencyTable.Length)
        {
            index = mEfficiencyTable.Length - 1;
        }
        if (index < 0)
        {
            index = 0;
        }
        float tMotorTorque = torque * gears[mCurrentGear] * mEfficiencyTable[index];
        foreach (WheelData wheel in mWheels)
        {
            WheelCollider col = wheel.col;
            if (wheel.motor)
            {
                // Torque is cut while the wheel spins faster than the wanted RPM in magnitude, and
                // otherwise eases toward the target torque.
                if (Mathf.Abs(col.rpm) > Mathf.Abs(mWantedRPM))
                {
                    col.motorTorque = 0f;
                }
                else
                {
                    col.motorTorque = Mathf.Lerp(col.motorTorque, tMotorTorque, Time.fixedDeltaTime * 5f);
                }
            }
            col.brakeTorque = brake * brakeTorque;
            // With maxSteer 10 and velocityTurnReduction 0.5, full speed allows at most 5 degrees.
            col.steerAngle = steering * Mathf.Lerp(wheel.maxSteer * velocityTurnReduction, wheel.maxSteer, turn_fector);
        }
        if (mAudioSource != null)
        {
            // Idle RPM gives 1 and 2500 RPM gives 3.5 before the pitchVariance scale; below idle
            // the clamp holds the pitch at 1.
            float targetPitch = Mathf.Clamp(1f + (((mCurrentRPM - mIdleRPM) / (mShiftUpRPM - mIdleRPM)) * 2.5f), 1f, 10f);
            mAudioSource.pitch = targetPitch * pitchVariance;
            if (mCurrentRPM > 100f && !mAudioSource.isPlaying) mAudioSource.Play();
        }
    }

    class WheelData
    {
        public Transform transform;
        public GameObject go;
        public WheelCollider col;
        public Vector3 startPos;
        /// <summary>
        /// The wheel's accumulated spin in degrees, kept within 0 to 360.
        /// </summary>
        public float rotation;
        public float maxSteer;
        public bool motor;
        /// <summary>
        /// The current smoothed drop of the visual wheel.
        /// </summary>
        public float heightOffset;
    }
}
