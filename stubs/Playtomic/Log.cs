// Stand-in for the Playtomic analytics client: records the events and writes them out on ForceSend.
using System.Collections.Generic;
using UnityEngine;

namespace Playtomic
{
	public static class Log
	{
		static readonly List<string> mEvents = new List<string>();

		public static void Play()
		{
			mEvents.Add("Play");
		}

		public static void CustomMetric(string name, string group, bool unique)
		{
			mEvents.Add("CustomMetric " + group + ": " + name + (unique ? " (unique)" : ""));
		}

		public static void LevelAverageMetric(string name, int level, int value)
		{
			mEvents.Add("LevelAverageMetric " + name + " level " + level + ": " + value);
		}

		public static void ForceSend()
		{
			foreach (string e in mEvents) Debug.Log("Playtomic " + e);
			mEvents.Clear();
		}
	}
}
