/*
 * Shows a trigger-activated tutorial overlay whose text switches from to-do lines to done lines
 * once the watched unit belongs to the player or an ally. When any unit enters the trigger, this
 * instance's MyGUI becomes the static active callback and the static CustomGUI is registered, so
 * only the most recently entered tutorial draws. The static mLastSwitch timestamp restarts the
 * line-by-line fade on entry and on completion.
 */
using UnityEngine;

/// <summary>
/// Script used to show a dynamic tutorial that gets updated depending on whether the player or the enemy controls the specified object.
/// </summary>

[AddComponentMenu("Scripts/Tutorial/Tutorial")]
public class Tutorial : MonoBehaviour
{
	public delegate void GuiCallback();

	public string[] toDoLines;
	public string[] doneLines;
	public GameObject watchedGameObject;
	public GameObject forceField;
	public GameObject previous;
	Unit mUnit;
	bool mComplete = false;
	static float mLastSwitch = 0f;

	static GuiCallback mActiveCallback = null;
	/// <summary>
	/// Delegates are equal when target and method match, so only the instance whose MyGUI is active
	/// unregisters the shared GUI.
	/// </summary>
	void OnDisable () { if (mActiveCallback == new GuiCallback(MyGUI)) { mActiveCallback = null; GUIManager.RemoveGUI(CustomGUI); } }

	void Start ()
	{
		if (watchedGameObject != null)
		{
			mUnit = ToolsUI.GetUnit(watchedGameObject.transform);
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (ToolsUI.GetUnit(col.transform) != null)
		{
			mLastSwitch = Time.time;
			mActiveCallback = MyGUI;
			GUIManager.AddGUI(gameObject, CustomGUI, true);
		}
	}

	static void CustomGUI () { if (mActiveCallback != null) mActiveCallback(); }

	void MyGUI ()
	{
		bool playerWon = (watchedGameObject == null || (mUnit != null &&
			(mUnit.faction == Unit.Faction.PlayerAlly || mUnit.faction == Unit.Faction.Player)));

		if (previous != null)
		{
			Destroy(previous);
			previous = null;
		}

		// Player has won the match. Mark the tutorial as complete.
		if (playerWon && !mComplete)
		{
			mComplete = true;
			mLastSwitch = Time.time;

			if (forceField != null)
			{
				Destroy(forceField);
				forceField = null;
			}
		}

		float delta = Time.time - mLastSwitch;

		float step = 20f;

		// Setup the font
		GUIStyle myStyle = GameConfig.Instance.nameStyle;
		TextAnchor ta = myStyle.alignment;
		// The style is shared, so its alignment is put back at the end.
		myStyle.alignment = TextAnchor.UpperLeft;

		// Display lines of what we've done
		int line = 0;

		if (mComplete)
		{
			foreach (string text in doneLines)
			{
				// Each line takes 0.5 s plus 1 s per 46 characters, and subtracting that from
				// delta makes lines appear in turn; a 46-character first line is fully shown after
				// 1.5 s.
				float time = 0.5f + text.Length / 46f;
				float alpha = Mathf.Clamp01(2f * (1f - Mathf.Clamp01(time - delta)));
				ToolsUI.DrawLabel(new Rect(0f, line++ * step, Screen.width, Screen.height), text, myStyle, alpha);
				delta -= time;
			}
		}
		else
		{
			foreach (string text in toDoLines)
			{
				float time = 0.5f + text.Length / 46f;
				float alpha = 1f - Mathf.Clamp01(time - delta);
				ToolsUI.DrawLabel(new Rect(0f, line++ * step, Screen.width, Screen.height), text, myStyle, alpha);
				delta -= time;
			}
		}

		myStyle.alignment = ta;
	}
}
