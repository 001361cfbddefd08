using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// OnGUI() is far from being the nicest thing to use, and it's generally bad for performance, but easy to use.
/// GUIManager serves the purpose of alleviating the OnGUI() drawbacks by processing OnGUI() calls from numerous objects.
/// </summary>


[AddComponentMenu("Scripts/Managers/GUI")]
public class GUIManager : MonoBehaviour
{	
	public delegate void GUICallback();
	class GUIEntry
	{
		public GameObject go;
		public GUICallback callback;
		/// <summary>
		/// When true, the callback runs on Repaint only and skips input events.
		/// </summary>
		public bool onlyRepaint = true;
	}

	public static float scale = 1;
	static List<GUIEntry> mGUI = new List<GUIEntry>();
	static GUIEntry mLoadingScreen = null;
	static List<Rect> mUIAreas = new List<Rect>();

	public static void AddLoadingScreen (GameObject go, GUICallback callback)
	{
		mLoadingScreen = new GUIEntry();
		mLoadingScreen.go = go;
		mLoadingScreen.callback = callback;
	}

	public static void RemoveLoadingScreen ()
	{
		mLoadingScreen = null;
	}

	/// <summary>
	/// Add a new GUI callback.
	/// </summary>

	public static void AddGUI (GameObject go, GUICallback callback, bool onlyRepaint)
	{
		GUIEntry entry = new GUIEntry();
		entry.go = go;
		entry.callback = callback;
		entry.onlyRepaint = onlyRepaint;
		mGUI.Add(entry);
	}

	/// <summary>
	/// Remove the specified GUI callback.
	/// </summary>

	public static void RemoveGUI (GUICallback callback)
	{
		foreach (GUIEntry ge in mGUI)
		{
			if (ge.callback == callback)
			{
				// Removing inside foreach is fine only because of the immediate return; just the
				// first match goes.
				mGUI.Remove(ge);
				return;
			}
		}
	}

	/// <summary>
	/// Mark the specified area as being a part of the user interface -- not to be penetrated by mouse clicks or movement.
	/// </summary>

	static public void MarkAreaAsUI (Rect rect) { mUIAreas.Add(rect); }

	/// <summary>
	/// Whether any of the GUI areas are currently hovered over by the mouse.
	/// </summary>

	static public bool ContainsMouse ()
	{
		Vector2 pos = CustomCursor.screenPosition;
		// Flips y into GUI space, where y grows downward.
		pos.y = Screen.height - pos.y;

		foreach (Rect rect in mUIAreas) if (rect.Contains(pos)) return true;
		return false;
	}

	/// <summary>
	/// Process all OnGUI() calls
	/// </summary>

	void _OnGUI ()
	{
		// Smaller screen side * 0.2, held in 100..200, then /200 gives 0.5..1. A 1080 side gives
		// 1.0; 600 gives 0.6.
		float both = Mathf.Min(Screen.width, Screen.height);
		both = Mathf.Min(200f, both * 0.2f);
		both = Mathf.Max(both, 100f);
		scale = both / 200f;

		bool isRepaint = Event.current.type == EventType.Repaint;

		// Callbacks re-mark their areas during each repaint, so ContainsMouse reflects the last
		// repaint.
		if (isRepaint) mUIAreas.Clear();
		int i = mGUI.Count;
		
		// Walking backwards keeps RemoveAt from skipping entries; the latest added run first.
		while (i > 0) 
		{
			GUIEntry ge = mGUI[--i];

			if (isRepaint || !ge.onlyRepaint)
			{
				// Entries whose GameObject is gone are dropped here.
				if (ge.go != null) ge.callback.Invoke();
				else mGUI.RemoveAt(i);
			}
		}

		// Drawn last so it sits over everything else.
		if (isRepaint && mLoadingScreen != null && mLoadingScreen.go != null)
			mLoadingScreen.callback.Invoke();
	}
}
