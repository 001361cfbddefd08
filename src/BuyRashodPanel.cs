/*
 * Holds four text values and two visibility flags in EZData properties that a bound interface can
 * read and write. The four buy handlers each read one text value, parse it as an integer and start
 * the BuyArtifact coroutine on core.network.actions. Each handler passes parameters.sapi_uid, a
 * fixed index and false along with the parsed number. Click only flips Visible.
 */
using EZData;
using UnityEngine;

public class BuyRashodPanel : Context
{
    /// <summary>
    /// Each backing Property is created once and never replaced, so bindings attached to the
    /// ...Property getters stay valid while values change.
    /// </summary>
    private readonly Property<string> _privateHpProperty = new Property<string>();
    private readonly Property<string> _privateGuardProperty = new Property<string>();
    private readonly Property<string> _privateExplProperty = new Property<string>();
    private readonly Property<string> _privateSpeedProperty = new Property<string>();
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleGameProperty = new Property<bool>();

    /// <summary>
    /// Each line pairs the observable used for binding with a plain accessor that goes through
    /// GetValue and SetValue.
    /// </summary>
    public Property<string> HpProperty { get { return _privateHpProperty; } }public string Hp { get { return HpProperty.GetValue(); } set { HpProperty.SetValue(value); } }
    public Property<string> GuardProperty { get { return _privateGuardProperty; } }public string Guard { get { return GuardProperty.GetValue(); } set { GuardProperty.SetValue(value); } }
    public Property<string> ExplProperty { get { return _privateExplProperty; } }public string Expl { get { return ExplProperty.GetValue(); } set { ExplProperty.SetValue(value); } }
    public Property<string> SpeedProperty { get { return _privateSpeedProperty; } }public string Speed { get { return SpeedProperty.GetValue(); } set { SpeedProperty.SetValue(value); } }

    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }public bool Visible { get { return VisibleProperty.GetValue(); } set { VisibleProperty.SetValue(value); } }
    public Property<bool> VisibleGameProperty { get { return _privateVisibleGameProperty; } }public bool VisibleGame { get { return VisibleGameProperty.GetValue(); } set { VisibleGameProperty.SetValue(value); } }

    /// <summary>
    /// Flips Visible, so two calls in a row restore the first state.
    /// </summary>
    public void Click()
    {
        Visible = !Visible;
    }

    public void ClickHp()
    {
        Debug.Log("ClickHp");
        // Index 0 pairs with Hp, 1 with Guard, 2 with Expl and 3 with Speed. With Hp = "3", the
        // third argument is 3. Text that is not a whole number makes int.Parse throw before
        // StartCoroutine runs, so no coroutine starts.
        core.network.actions.StartCoroutine(core.network.actions.BuyArtifact(parameters.sapi_uid, 0, int.Parse(Hp), false));

    }
    public void ClickGuard()
    {
        Debug.Log("ClickGuard");
        core.network.actions.StartCoroutine(core.network.actions.BuyArtifact(parameters.sapi_uid, 1, int.Parse(Guard), false));

    }
    public void ClickExpl()
    {
        Debug.Log("ClickExpl");
         core.network.actions.StartCoroutine(core.network.actions.BuyArtifact(parameters.sapi_uid, 2, int.Parse(Expl), false));

    }
    public void ClickSpeed()
    {
        Debug.Log("ClickSpeed");
        core.network.actions.StartCoroutine(core.network.actions.BuyArtifact(parameters.sapi_uid, 3, int.Parse(Speed), false));
    }
}
