/*
 * Holds the console's visibility and text as bindable properties. ngui.Console appends lines to
 * the text and Click toggles visibility. Send toggles visibility, then mails the console text of
 * the shared ngui.gui panel to the Core object.
 */
using EZData;
using UnityEngine;

public class ConsolePanel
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

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public void Click() 
    {
        Visible = !Visible;
    }

    public void Send() 
    {
        Visible = !Visible;
        // Needs an active object named Core in the scene, since Find returns null when there is
        // none.
        GameObject.Find("Core").SendMessage("Mail", ngui.gui.consolePanel.Text);
    }
}
