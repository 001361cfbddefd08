/*
 * Loading-screen state as bindable properties: a visibility flag and a status text. Ui starts it
 * visible with its initial text, ngui.LoadText updates the text, and ngui.DownloadColplete hides
 * it.
 */
using EZData;
using UnityEngine;

public class LoadPanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLoadTextProperty = new Property<string>();

    public Property<string> LoadTextProperty
    {
        get { return _privateLoadTextProperty; }
    }

    public string LoadText
    {
        get { return LoadTextProperty.GetValue(); }
        set { LoadTextProperty.SetValue(value); }
    }
}
