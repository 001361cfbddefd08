/*
 * Keeps static lists of player transforms and distance listeners, and any enabled instance polls
 * them each frame. When a listener's scheduled time has passed, Update takes the squared distance
 * to the nearest player and passes its square root to the listener's callback. The value the
 * callback returns is the number of seconds until that listener is polled again. Nothing is polled
 * while no player is registered, and entries whose transform has been destroyed are dropped on
 * their next turn.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Managers/Player Proximity")]
public class PlayerProximityManager : MonoBehaviour
{
	public bool randomizeDelay = true;

	RandomGenerator mRand = new RandomGenerator();

	public delegate float ProximityCallback (float distanceToPlayer);

	class Entry
	{
		public float nextUpdate;
		public float frequency;
		public Transform trans;
		public ProximityCallback callback;
	}

	static List<Transform> mPlayers = new List<Transform>();
	static List<Entry> mListeners = new List<Entry>();

	public static void AddPlayer (Transform player)
	{
		mPlayers.Add(player);
	}

	public static void RemovePlayer (Transform player)
	{
		mPlayers.Remove(player);
	}

	public static bool hasPlayers { get { return mPlayers.Count > 0; } }

	public static void AddListener (Transform trans, ProximityCallback callback)
	{
		Entry el = new Entry();
		el.trans = trans;
		el.callback = callback;
		el.frequency = 0f;
		el.nextUpdate = Time.time;
		mListeners.Add(el);
	}

	public static void RemoveListener (ProximityCallback callback)
	{
		foreach (Entry el in mListeners)
		{
			if (el.callback == callback)
			{
				mListeners.Remove(el);
				return;
			}
		}
	}

	public static Transform FindClosestPlayer (Vector3 pos)
	{
		if (mPlayers.Count == 0) return null;

		Transform closest = mPlayers[0];
		float shortest = (closest.position - pos).sqrMagnitude;

		for (int i = 1; i < mPlayers.Count; ++i)
		{
			float dist = (mPlayers[i].position - pos).sqrMagnitude;
			if (shortest > dist)
			{
				shortest = dist;
				closest = mPlayers[i];
			}
		}
		return closest;
	}

	void Update ()
	{
		if (mPlayers.Count > 0)
		{
			float time = Time.time;
			int index = mListeners.Count;

			// Walking from the end lets RemoveAt drop a dead entry without skipping the entry that
			// follows it.
			while (index > 0)
			{
				Entry el = mListeners[--index];

				if (el.nextUpdate < time)
				{
					if (el.trans == null)
					{
						mListeners.RemoveAt(index);
						continue;
					}

					Vector3 pos = el.trans.position;
					float shortest = (mPlayers[0].position - pos).sqrMagnitude;

					for (int i = 1; i < mPlayers.Count; ++i)
					{
						float dist = (mPlayers[i].position - pos).sqrMagnitude;
						if (shortest > dist) shortest = dist;
					}

					float delay = el.callback(Mathf.Sqrt(shortest));

					// With randomizing on, the next poll lands between 0.8 and 1.2 times the
					// returned delay for generated values from 0 to 1; for example, a 0.5 s delay
					// gives 0.4 to 0.6 s.
					el.nextUpdate = randomizeDelay ? time + (0.8f * delay) + (0.4f * delay * mRand.GenerateFloat()) : time + delay;
				}
			}
		}
	}
}
