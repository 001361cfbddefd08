/*
 * Fades a full-screen loading overlay in and out around an asynchronous scene load, drawn through
 * the GUI callback registered with GUIManager while enabled. LoadLevel only records the target
 * scene and starts the fade-in; once CustomGUI sees the overlay fully opaque it starts the load,
 * and Update starts the fade-out when the load finishes.
 */
using UnityEngine;

/// <summary>
/// This script is meant to handle the loading screen, controlling background and progress bars.
/// </summary>

[AddComponentMenu("Scripts/UI/Loading Screen")]
public class LoadingScreen : MonoBehaviour
{
	static string mLevel = string.Empty;
	static string mLastScene = string.Empty;
	static float mTargetAlpha = 0f;
	static float mStartTime;

	public static string lastScene { get { return mLastScene; } }

	public bool autoHide = true;
	public Texture2D background;
	public Texture2D progressFrame;
	public Texture2D progressFill;
	public GUIStyle style;

	float mAlpha = 0f;
	float mProgress = 0f;
	AsyncOperation mOperation = null;

	void OnEnable () { GUIManager.AddLoadingScreen(gameObject, CustomGUI); }
	void OnDisable () { GUIManager.RemoveLoadingScreen(); }

	static public void LoadLevel (string name, bool autoHide)
	{
		mLevel = name;
		mTargetAlpha = 1f;
		mStartTime = Time.time;
	}

	void Update ()
	{
		// mOperation stays null until CustomGUI starts a load, so the fade-out only begins after a
		// load has actually run.
		if (mOperation != null && mOperation.isDone)
		{
			mTargetAlpha = 0f;
			mOperation = null;
		}
	}

	void CustomGUI ()
	{
		mAlpha = Mathf.Lerp(mAlpha, mTargetAlpha, Time.deltaTime * 5f);

		// Checking mOperation keeps the load from starting again on later opaque frames.
		if (mAlpha >= 0.999f && mOperation == null)
		{
			mAlpha = 1f;
			// Read before LoadLevelAsync, so it holds the scene being left.
			mLastScene = Application.loadedLevelName;
			mOperation = Application.LoadLevelAsync(mLevel);
		}

		if (mAlpha > 0.001f)
		{
			Rect bkRect;
			float aspect = (float)Screen.height / Screen.width;
			float bkAspect = (background != null) ? (float)background.height / background.width : aspect;

			// Background
			if (aspect > bkAspect)
			{
				float height = Screen.width * bkAspect;
				float y = (Screen.height - height) * 0.5f;
				bkRect = new Rect(0f, y, Screen.width, height);
			}
			else
			{
				float width = Screen.height / bkAspect;
				float x = (Screen.width - width) * 0.5f;
				bkRect = new Rect(x, 0f, width, Screen.height);
			}

			GUI.depth = 1;

			if (aspect != bkAspect)
			{
				GUI.color = new Color(0f, 0f, 0f, mAlpha);
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), ToolsUI.blankTexture);
			}

			GUI.color = new Color(1f, 1f, 1f, mAlpha);

			if (background != null)
			{
				GUI.DrawTexture(bkRect, background);
			}

			// Frame
			Rect rect = bkRect;
			// Places the bar at 65% across and 70% down the background, sized 30% by 10%.
			float x0 = bkRect.x + bkRect.width * 0.75f - bkRect.width * 0.1f;
			float y0 = bkRect.y + bkRect.height * 0.75f - bkRect.height * 0.05f;
			float w = bkRect.width * 0.3f;
			float h = bkRect.height * 0.1f;
			rect = new Rect(x0, y0, w, h);

			if (progressFrame != null)
				GUI.DrawTexture(rect, progressFrame);

			// Fill
			mProgress = Mathf.Lerp(0f, 1f, ((Time.time - mStartTime) / 1.5f));
			rect = new Rect(x0 + 2f, y0 + 2f, (w - 4f) * mProgress, (h - 4f));

			// The group clips the full-size fill texture to the growing rect, revealing it rather
			// than stretching it.
			GUI.BeginGroup(rect);

			rect = new Rect(0f, 0f, w - 4f, h - 4f);
			if (progressFill != null)
			{
				GUI.DrawTexture(rect, progressFill);
			}
			
			GUI.EndGroup();

			if (mProgress == 1f)
			{
				mStartTime = Time.time;
			}

			GUI.depth = 0;
		}
	}
}
