/*
 * Backs a purchase panel with EZData properties. Each private Property field holds one value, and
 * its public accessor pair reads and writes through that field, so views bound to the Property
 * objects see the changes. Close toggles visibility, and each click handler calls BuyWeapon1 with
 * the current Id and one of the two prices.
 */
using EZData;

public class BuyPanel : Context
{
    /// <summary>
    /// These fields are readonly, so every ...Property getter below returns the same object for the
    /// panel's whole lifetime, and only its value changes.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<int> _privateIdProperty = new Property<int>();
    private readonly Property<string> _privateLeavelProperty = new Property<string>();
    private readonly Property<string> _privatePrice1Property = new Property<string>();
    private readonly Property<string> _privatePrice2Property = new Property<string>();

    public BuyPanel()
    {
    }
    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    public void Close()
    {
        // This toggles instead of hiding, so calling it while the panel is hidden shows it again.
        Visible = !Visible;
    }

    #region Id
    public Property<int> IdProperty { get { return _privateIdProperty; } } 
    public int Id { get { return IdProperty.GetValue(); }  set { IdProperty.SetValue(value); } }
    #endregion

    #region Leavel
    public Property<string> LeavelProperty { get { return _privateLeavelProperty; } } 
    public string Leavel { get { return LeavelProperty.GetValue(); }  set { LeavelProperty.SetValue(value); } }
    #endregion 
        
    #region Price1
    public Property<string> Price1Property { get { return _privatePrice1Property; } } 
    public string Price1 { get { return Price1Property.GetValue(); }  set { Price1Property.SetValue(value); } }
    #endregion

    #region Price2
    public Property<string> Price2Property { get { return _privatePrice2Property; } } 
    public string Price2 { get { return Price2Property.GetValue(); }  set { Price2Property.SetValue(value); } }
    #endregion

    public void Click1()
    {
        // int.Parse throws if Price1 is null, empty or not an integer, so the price text must hold
        // digits such as "250" before this runs. Click2 differs only in using Price2 and passing
        // true as the third argument.
        core.network.actions.BuyWeapon1(Id, int.Parse(Price1), false, 99);
    }

    public void Click2()
    {
        core.network.actions.BuyWeapon1(Id, int.Parse(Price2), true, 99);
    }
}
