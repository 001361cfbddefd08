/*
 * Uses the same property layout as the buy panel, but its four item handlers buy nothing. Each
 * handler only logs and flips Visible on the object at ngui.gui.buyRashodPanel, so it opens or
 * closes that panel. Click flips this context's own Visible, which is separate from the panel's
 * flag.
 */
using EZData;
using UnityEngine;

public class Rashod : Context
{
    /// <summary>
    /// The backing properties are created once, so bindings to the ...Property getters keep
    /// working.
    /// </summary>
    private readonly Property<string> _privateHpProperty = new Property<string>();
    private readonly Property<string> _privateGuardProperty = new Property<string>();
    private readonly Property<string> _privateExplProperty = new Property<string>();
    private readonly Property<string> _privateSpeedProperty = new Property<string>();
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleGameProperty = new Property<bool>();

    public Property<string> HpProperty { get { return _privateHpProperty; } }public string Hp { get { return HpProperty.GetValue(); } set { HpProperty.SetValue(value); } }
    public Property<string> GuardProperty { get { return _privateGuardProperty; } }public string Guard { get { return GuardProperty.GetValue(); } set { GuardProperty.SetValue(value); } }
    public Property<string> ExplProperty { get { return _privateExplProperty; } }public string Expl { get { return ExplProperty.GetValue(); } set { ExplProperty.SetValue(value); } }
    public Property<string> SpeedProperty { get { return _privateSpeedProperty; } }public string Speed { get { return SpeedProperty.GetValue(); } set { SpeedProperty.SetValue(value); } }

    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }public bool Visible { get { return VisibleProperty.GetValue(); } set { VisibleProperty.SetValue(value); } }
    public Property<bool> VisibleGameProperty { get { return _privateVisibleGameProperty; } }public bool VisibleGame { get { return VisibleGameProperty.GetValue(); } set { VisibleGameProperty.SetValue(value); } }

    /// <summary>
    /// Changes only this context's visibility and leaves ngui.gui.buyRashodPanel as it was.
    /// </summary>
    public void Click()
    {
        Visible = !Visible;
    }

    public void ClickHp()
    {
        Debug.Log("ClickHp");
        // All four handlers do the same toggle, so only the number of clicks matters. For example,
        // pressing Hp and then Guard leaves the panel as it started.
        ngui.gui.buyRashodPanel.Visible = !ngui.gui.buyRashodPanel.Visible;
    }
    public void ClickGuard()
    {
        Debug.Log("ClickGuard");
        ngui.gui.buyRashodPanel.Visible = !ngui.gui.buyRashodPanel.Visible;
    }
    public void ClickExpl()
    {
        Debug.Log("ClickExpl");
        ngui.gui.buyRashodPanel.Visible = !ngui.gui.buyRashodPanel.Visible;

    }
    public void ClickSpeed()
    {
        Debug.Log("ClickSpeed");
        ngui.gui.buyRashodPanel.Visible = !ngui.gui.buyRashodPanel.Visible;
    }
}
