/*
 * Exposes the panel's visibility and three display strings, HP, Guard and Ammo, as EZData
 * properties that bound views can follow. Close toggles visibility rather than forcing it off.
 */
using EZData;

public class GamePanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// These values are strings, so callers convert numbers to text themselves, and nothing here
    /// parses or checks them.
    /// </summary>
    private readonly Property<string> _privateHPProperty = new Property<string>();
    private readonly Property<string> _privateGuardProperty = new Property<string>();
    private readonly Property<string> _privateAmmoProperty = new Property<string>();


    public GamePanel()
    {   
    }
    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region HP
    public Property<string> HPProperty { get { return _privateHPProperty; } } 
    public string HP { get { return HPProperty.GetValue(); }  set { HPProperty.SetValue(value); } }
    #endregion

    #region Guard
    public Property<string> GuardProperty { get { return _privateGuardProperty; } } 
    public string Guard { get { return GuardProperty.GetValue(); }  set { GuardProperty.SetValue(value); } }
    #endregion

    #region Ammo
    public Property<string> AmmoProperty { get { return _privateAmmoProperty; } } 
    public string Ammo { get { return AmmoProperty.GetValue(); }  set { AmmoProperty.SetValue(value); } }
    #endregion

    public void Close()
    {
        // Flips the flag, so the same call both closes an open panel and reopens a closed one.
        Visible = !Visible;
    }
}
