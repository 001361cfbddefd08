using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolling combat text: short texts that rise over the object and fade away, shaped by SCTConfig's curves.
/// </summary>

[AddComponentMenu("Scripts/SCT/Text")]
public class SCT : MonoBehaviour
{
	class Entry
	{
		public string text;
		public Color color;
		public float time;
	}

	List<Entry> mList = new List<Entry>();

	/// <summary>
	/// Show the text over the specified object.
	/// </summary>

	static public void Print (GameObject go, string text, Color color)
	{
		SCT sct = go.GetComponent<SCT>();
		if (sct == null) sct = go.AddComponent<SCT>();

		Entry e = new Entry();
		e.text = text;
		e.color = color;
		e.time = Time.time;
		sct.mList.Add(e);
	}

	void OnEnable () { GUIManager.AddGUI(gameObject, CustomGUI, true); }
	void OnDisable () { GUIManager.RemoveGUI(CustomGUI); }

	/// <summary>
	/// Texts are dropped once their alpha has faded out.
	/// </summary>

	void Update ()
	{
		SCTConfig cfg = SCTConfig.Instance;

		for (int i = mList.Count; i > 0; )
		{
			Entry e = mList[--i];
			if (cfg == null || cfg.alphaCurve.Evaluate(Time.time - e.time) <= 0f) mList.RemoveAt(i);
		}
	}

	void CustomGUI ()
	{
		SCTConfig cfg = SCTConfig.Instance;
		if (cfg == null) return;

		Vector2 pos = MainCamera.GetScreenPos(transform.position);
		GUIStyle style = cfg.style;
		int size = style.fontSize;

		foreach (Entry e in mList)
		{
			float t = Time.time - e.time;
			float alpha = cfg.alphaCurve.Evaluate(t);
			Rect rect = new Rect(pos.x, pos.y - cfg.travelCurve.Evaluate(t), 0f, 0f);
			style.fontSize = Mathf.RoundToInt(size * cfg.sizeCurve.Evaluate(t));

			if (cfg.backgroundType != SCTConfig.SCTBackgroundType.None)
			{
				style.normal.textColor = cfg.shadowColor;
				ToolsUI.DrawLabel(new Rect(rect.x + 1f, rect.y + 1f, 0f, 0f), e.text, style, alpha);
			}
			style.normal.textColor = e.color;
			ToolsUI.DrawLabel(rect, e.text, style, alpha);
		}
		style.fontSize = size;
	}
}
