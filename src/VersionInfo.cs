using UnityEngine;

/// <summary>
/// Simple script that displays the specified version information on screen.
/// </summary>

public class VersionInfo : MonoBehaviour
{
    public string text;
    public GUIStyle style;

    void Start()
    {
        // A '|' in the text becomes a line break.
        text = text.Replace("|", "\n");
    }

    void OnEnable() { GUIManager.AddGUI(gameObject, CustomGUI, true); }
    void OnDisable() { GUIManager.RemoveGUI(CustomGUI); }

    void CustomGUI()
    {
        // Fully visible for 6 seconds after level load, then fades out over 2 seconds.
        float alpha = 1f - Mathf.Clamp01(Time.timeSinceLevelLoad * 0.5f - 3f);
        if (alpha > 0f) ToolsUI.DrawLabel(new Rect(0f, 0f, Screen.width, Screen.height), text, style, alpha);
    }
}
