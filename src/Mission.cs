using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission class is in charge of keeping track of the primary and optional objective completion states.
/// </summary>

[AddComponentMenu("Scripts/Managers/Mission")]
public class Mission : MonoBehaviour
{
	/// <summary>
	/// Objective.
	/// </summary>

	public class Objective
	{
		public ObjectiveStatusCallback callback;
		public float progress;
		public float completedTime;
		public bool failed;
		public Color color;
		public string text;
	}

	/// <summary>
	/// Mission Status.
	/// </summary>

	public class Status
	{
		public string text;
		public float progress;
		public int winningFaction;
		public bool changed;
	}

	public delegate void MissionStatusCallback (bool success);
	public delegate void ObjectiveStatusCallback (Status o);
	public delegate void ResetCallback ();

	public string[] successMessages;
	public string[] failureMessages;

	/// <summary>
	/// These lists are static, so they outlive this component. Awake clears them, dropping anything
	/// registered earlier.
	/// </summary>
	public static List<Objective> primaryObjectives = new List<Objective>();	// All primary objectives in the mission
	public static List<Objective> optionalObjectives = new List<Objective>();	// All optional objectives in the mission

	static Mission mInstance = null;
	static List<MissionStatusCallback> mCallbacks = new List<MissionStatusCallback>();
	static List<ResetCallback> mResetCallbacks = new List<ResetCallback>();
	static string mFailedReason = null;
	static bool mMissionIsOver = false;
	static float mLastObjectiveModification = 0f;

	float mPrimaryCompletion = 0f;	// Completion state of all primary objectives
	float mOptionalCompletion = 0f;	// Completion state of all optional objectives
	float mMissionCompletion = 0f;	// Completion state of the mission
	bool mSuccess = false;

	RandomGenerator mRand = new RandomGenerator();
	float mNextUpdate = 0f;
	string mFinalMessage = null;

static public Mission Instance { get { return mInstance; } }
static public bool isInProgress { get { return (Instance == null) || !Instance.missionIsOver; } }
static public float lastObjectiveModification { get { return mLastObjectiveModification; } }
public bool missionIsOver { get { return mMissionIsOver; } }
public bool successful { get { return mSuccess; } }
public float primaryCompletion { get { return mPrimaryCompletion; } }
public float optionalCompletion { get { return mOptionalCompletion; } }
public float missionCompletion { get { return mMissionCompletion; } }
public string finalMessage { get { return mFinalMessage; } }

	/// <summary>
	/// Fail the mission with the specified reason.
	/// </summary>

	static public void Fail (string reason) { mFailedReason = reason; }

	/// <summary>
	/// Mark the mission as being prematurely won.
	/// </summary>

	static public void Win ()
	{
		// Without an enabled instance, or once the mission is over, this does nothing. It ends the
		// mission at once, notifying the status callbacks and picking a final message as the Update pass does.
		if (mInstance != null && !mMissionIsOver)
		{
			mInstance.mSuccess = true;
			mMissionIsOver = true;
			foreach (MissionStatusCallback o in mCallbacks) o(true);
			mInstance.mFinalMessage = mInstance.successMessages[Mathf.RoundToInt(Random.value * (mInstance.successMessages.Length - 1))];
		}
	}

	/// <summary>
	/// Adds the objective to the appropriate list of objectives and resets their colors to white.
	/// </summary>

	static public void AddObjective (ObjectiveStatusCallback callback, bool primary)
	{
		if (primary)
		{
			// A callback already in the chosen list is ignored; the other list is not checked.
			foreach (Objective o in primaryObjectives) if (o.callback == callback) return;
		}
		else
		{
			foreach (Objective o in optionalObjectives) if (o.callback == callback) return;
		}

		Objective obj	= new Objective();
		obj.callback	= callback;
		obj.progress	= 0f;
		obj.completedTime = 0f;
		obj.failed		= false;
		obj.color		= new Color(1f, 1f, 1f, 0f);

		if (primary) primaryObjectives.Add(obj);
		else optionalObjectives.Add(obj);

		mLastObjectiveModification = Time.time;
	}

	/// <summary>
	/// Remove the objective from the master objective list, whether it's primary or optional.
	/// </summary>

	static public void RemoveObjective (ObjectiveStatusCallback callback)
	{
		foreach (Objective o in primaryObjectives)
		{
			if (o.callback == callback)
			{
				mLastObjectiveModification = Time.time;
				// Return right after Remove, since the foreach enumerator cannot continue over a
				// changed list.
				primaryObjectives.Remove(o);
				return;
			}
		}

		foreach (Objective o in optionalObjectives)
		{
			if (o.callback == callback)
			{
				mLastObjectiveModification = Time.time;
				optionalObjectives.Remove(o);
				return;
			}
		}
	}

	/// <summary>
	/// Flag the objective specified by the callback as being failed.
	/// </summary>

	static public void FailObjective (ObjectiveStatusCallback callback)
	{
		foreach (Objective o in primaryObjectives)
		{
			if (o.callback == callback)
			{
				// Failing twice keeps the first failure time.
				if (!o.failed)
				{
					o.failed = true;
					o.completedTime = Time.time;
					mLastObjectiveModification = Time.time;
				}
				return;
			}
		}

		foreach (Objective o in optionalObjectives)
		{
			if (o.callback == callback)
			{
				if (!o.failed)
				{
					o.failed = true;
					o.completedTime = Time.time;
					mLastObjectiveModification = Time.time;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Adds the callback to the master list of status callbacks, causing it to be invoked when
	/// the mission is over, whether it was won or failed.
	/// </summary>

	static public void AddStatusCallback (MissionStatusCallback obj) { mCallbacks.Add(obj); }

	
	/// <summary>
	/// Remove the specified status callback.
	/// </summary>

	static public void RemoveStatusCallback (MissionStatusCallback obj) { mCallbacks.Remove(obj); }

	/// <summary>
	/// Adds a callback that will be invoked when the mission resets itself.
	/// </summary>

	static public void AddResetCallback (ResetCallback callback) { mResetCallbacks.Add(callback); }

	
	/// <summary>
	/// Remove the specified reset callback.
	/// </summary>

	static public void RemoveResetCallback (ResetCallback callback) { mResetCallbacks.Remove(callback); }

	/// <summary>
	/// When the mission is reset all objectives go back to a blank status.
	/// </summary>

	static public void ResetMission ()
	{
		mMissionIsOver = false;
		mFailedReason = string.Empty;

		foreach (Objective o in primaryObjectives)
		{
			o.progress	= 0f;
			o.completedTime = 0f;
			o.failed	= false;
			o.color		= new Color(1f, 1f, 1f, 0f);
		}

		foreach (Objective o in optionalObjectives)
		{
			o.progress	= 0f;
			o.completedTime = 0f;
			o.failed	= false;
			o.color		= new Color(1f, 1f, 1f, 0f);
		}

		// Reset callbacks run after every objective is blanked.
		foreach (ResetCallback c in mResetCallbacks) c();
	}

	void Awake ()
	{
		primaryObjectives.Clear();
		optionalObjectives.Clear();
	}

	void Start ()
	{
		mMissionIsOver = false;
		mFailedReason = null;
	}

	void OnEnable () { mInstance = this; }
	void OnDisable () { mInstance = null; }

	/// <summary>
	/// Update the mission status every 0.2 - 0.3 seconds.
	/// </summary>

	void Update ()
	{
		if (!mMissionIsOver && mNextUpdate < Time.time)
		{
			// Tell scripts to update the status of their objectives
			mNextUpdate = Time.time + 0.2f + 0.1f * mRand.GenerateFloat();

			mPrimaryCompletion = UpdateList(primaryObjectives, true);
			// With no primary objectives, optional ones are scored as primary, so a failed one
			// returns -1.
			mOptionalCompletion = UpdateList(optionalObjectives, (primaryObjectives.Count == 0));

			// Mission completion is now based off of primary objectives only.
			// However if there are zero primary objectives then optional objectives count instead.
			mMissionCompletion = (primaryObjectives.Count == 0) ? mOptionalCompletion : mPrimaryCompletion;

			if (mMissionCompletion > 0.999f)
			{
				mMissionIsOver = true;
				mSuccess = true;
			}
			else if (mMissionCompletion < 0f || !string.IsNullOrEmpty(mFailedReason))
			{
				mMissionIsOver = true;
				mSuccess = false;
			}

			// Notify all status callbacks that the mission is over
			if (mMissionIsOver)
			{
				// This runs once, because the over flag stops further passes until ResetMission.
				foreach (MissionStatusCallback o in mCallbacks) o(mSuccess);

				// Pick a random final message
				if (mSuccess)
				{
					// The array needs at least one entry. Rounding makes the end entries half as
					// likely: with 3 messages, indices 0, 1, 2 come up 25%, 50%, 25%.
					mFinalMessage = successMessages[Mathf.RoundToInt(Random.value * (successMessages.Length - 1))];
				}
				else if (string.IsNullOrEmpty(mFailedReason))
				{
					mFinalMessage = failureMessages[Mathf.RoundToInt(Random.value * (failureMessages.Length - 1))];
				}
				else mFinalMessage = mFailedReason;
			}
		}
	}

	/// <summary>
	/// Update the status of the specified list of objectives.
	/// </summary>

	float UpdateList (List<Objective> list, bool primary)
	{
		// An empty list scores 0, so a mission without objectives never wins through completion.
		if (list.Count == 0) return 0f;

		bool hasFailed = false;
		float total = 0f;
		// One Status is shared by every callback in the pass, so fields a callback leaves unset
		// carry over from the previous objective.
		Status status = new Status();

		for (int i = list.Count; i > 0; )
		{
			Objective o = list[--i];

			// Check if the objective is successfully completed
			o.callback(status);
			o.progress = status.progress;

			// Negative progress fails the objective until ResetMission; later positive progress
			// does not clear it.
			if (o.progress < 0f && !o.failed)
			{
				o.failed = true;
				o.completedTime = Time.time;
			}
			else if (o.progress > 0.999f && o.completedTime == 0f)
			{
				o.completedTime = Time.time;
			}

			if (!o.failed)
			{
				// If the status has changed, highlight the objective temporarily
				if (status.changed) // Orange
				{
					// changed is cleared only here, for objectives that have not failed.
					status.changed  = false;
					o.color.r = 1f;
					o.color.g = 0.5f;
					o.color.b = 0f;
				}

				if (status.progress > 0.999f)
				{
					// Mark it as completed
					o.text = "- (Done) " + status.text;
				}
				else if (!primary)
				{
					// Mark it as optional
					o.text = "- (Optional) " + status.text;
				}
				else
				{
					o.text = "- " + status.text;
				}

				// Failed objectives add nothing but still count in the divisor: two optional
				// objectives, one at 1 and one failed, score 0.5.
				total += o.progress;
			}
			else
			{
				hasFailed = true;
				o.text = "- (Failed) " + status.text;
			}
		}
		// Any failed primary objective makes the whole list score -1.
		return (hasFailed && primary) ? -1f : (total / list.Count);
	}
}
