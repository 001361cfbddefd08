/*
 * Holds twenty-two bindable values: a bool Visible, a Currency string, ten numbered Gold strings
 * and ten numbered Price strings. Each value lives in one readonly Property field. A getter named
 * with the Property suffix hands out that object, and a plain property of the same name reads it
 * through GetValue and writes it through SetValue, so both routes see one stored value. The class
 * keeps no other state and needs no call order.
 */
using EZData;

public class WGold : Context
{
    /// <summary>
    /// Readonly, so the Property object handed out by VisibleProperty stays the same for the life
    /// of the context, and anything holding it sees later values written through Visible.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// The currency is stored as text, so any formatting is done by whoever assigns it.
    /// </summary>
    private readonly Property<string> _privateCurrencyProperty = new Property<string>();
    /// <summary>
    /// Gold0 to Gold9 are ten separate fields, not an array. Code that fills them must name each
    /// slot, and no index range applies because there is no index.
    /// </summary>
    private readonly Property<string> _privateGold0Property = new Property<string>();
    private readonly Property<string> _privateGold1Property = new Property<string>();
    private readonly Property<string> _privateGold2Property = new Property<string>();
    private readonly Property<string> _privateGold3Property = new Property<string>();
    /// <summary>
    /// Like every backing field here, it is created with the instance and never replaced, so
    /// GetValue and SetValue on its wrappers never act on a missing object.
    /// </summary>
    private readonly Property<string> _privateGold4Property = new Property<string>();
    private readonly Property<string> _privateGold5Property = new Property<string>();
    private readonly Property<string> _privateGold6Property = new Property<string>();
    private readonly Property<string> _privateGold7Property = new Property<string>();
    private readonly Property<string> _privateGold8Property = new Property<string>();
    private readonly Property<string> _privateGold9Property = new Property<string>();
    /// <summary>
    /// Price0 to Price9 follow the Gold slots one for one, numbered 0 to 9. The class itself ties
    /// no Gold slot to any Price slot, and only the shared digit lines them up.
    /// </summary>
    private readonly Property<string> _privatePrice0Property = new Property<string>();
    private readonly Property<string> _privatePrice1Property = new Property<string>();
    private readonly Property<string> _privatePrice2Property = new Property<string>();
    private readonly Property<string> _privatePrice3Property = new Property<string>();
    private readonly Property<string> _privatePrice4Property = new Property<string>();
    private readonly Property<string> _privatePrice5Property = new Property<string>();
    private readonly Property<string> _privatePrice6Property = new Property<string>();
    private readonly Property<string> _privatePrice7Property = new Property<string>();
    private readonly Property<string> _privatePrice8Property = new Property<string>();
    private readonly Property<string> _privatePrice9Property = new Property<string>();

    #region Visible
    /// <summary>
    /// Returns the Property container itself rather than its current value, for code that needs the
    /// object and not a snapshot.
    /// </summary>
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    /// <summary>
    /// The getter returns whatever is stored at the moment of the call, and the setter passes the
    /// new value to SetValue on the same object.
    /// </summary>
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region Currency
    /// <summary>
    /// Same container as the readonly Currency field, so a reference taken here stays valid after
    /// any number of writes to Currency.
    /// </summary>
    public Property<string> CurrencyProperty { get { return _privateCurrencyProperty; } } 
    /// <summary>
    /// Reading gives the value last passed to SetValue on CurrencyProperty, whether it came through
    /// this setter or straight through the container.
    /// </summary>
    public string Currency { get { return CurrencyProperty.GetValue(); }  set { CurrencyProperty.SetValue(value); } }
    #endregion

    #region Gold0
    /// <summary>
    /// First of the ten Gold containers. Each pair below repeats this pattern with only the digit
    /// changed.
    /// </summary>
    public Property<string> Gold0Property { get { return _privateGold0Property; } } 
    /// <summary>
    /// A string value: assigning a number means converting it to text first, for example 1500
    /// passed as 1500.ToString().
    /// </summary>
    public string Gold0 { get { return Gold0Property.GetValue(); }  set { Gold0Property.SetValue(value); } }
    #endregion

    #region Gold1
    public Property<string> Gold1Property { get { return _privateGold1Property; } } 
    public string Gold1 { get { return Gold1Property.GetValue(); }  set { Gold1Property.SetValue(value); } }
    #endregion

    #region Gold2
    public Property<string> Gold2Property { get { return _privateGold2Property; } } 
    public string Gold2 { get { return Gold2Property.GetValue(); }  set { Gold2Property.SetValue(value); } }
    #endregion

    #region Gold3
    public Property<string> Gold3Property { get { return _privateGold3Property; } } 
    public string Gold3 { get { return Gold3Property.GetValue(); }  set { Gold3Property.SetValue(value); } }
    #endregion

    #region Gold4
    public Property<string> Gold4Property { get { return _privateGold4Property; } } 
    /// <summary>
    /// Writing Gold4 touches only its own container, and no other Gold or Price slot changes.
    /// </summary>
    public string Gold4 { get { return Gold4Property.GetValue(); }  set { Gold4Property.SetValue(value); } }
    #endregion

    #region Gold5
    public Property<string> Gold5Property { get { return _privateGold5Property; } } 
    public string Gold5 { get { return Gold5Property.GetValue(); }  set { Gold5Property.SetValue(value); } }
    #endregion

    #region Gold6
    public Property<string> Gold6Property { get { return _privateGold6Property; } } 
    public string Gold6 { get { return Gold6Property.GetValue(); }  set { Gold6Property.SetValue(value); } }
    #endregion

    #region Gold7
    public Property<string> Gold7Property { get { return _privateGold7Property; } } 
    public string Gold7 { get { return Gold7Property.GetValue(); }  set { Gold7Property.SetValue(value); } }
    #endregion

    #region Gold8
    public Property<string> Gold8Property { get { return _privateGold8Property; } } 
    public string Gold8 { get { return Gold8Property.GetValue(); }  set { Gold8Property.SetValue(value); } }
    #endregion

    #region Gold9
    public Property<string> Gold9Property { get { return _privateGold9Property; } } 
    /// <summary>
    /// Last Gold slot. There is no Gold10, so a tenth index past 9 has nowhere to go.
    /// </summary>
    public string Gold9 { get { return Gold9Property.GetValue(); }  set { Gold9Property.SetValue(value); } }
    #endregion

    #region Price0
    /// <summary>
    /// First of the ten Price containers, built the same way as the Gold ones.
    /// </summary>
    public Property<string> Price0Property { get { return _privatePrice0Property; } } 
    /// <summary>
    /// Stored as text like the Gold values, so any price arithmetic must happen before the value is
    /// assigned.
    /// </summary>
    public string Price0 { get { return Price0Property.GetValue(); }  set { Price0Property.SetValue(value); } }
    #endregion

    #region Price1
    public Property<string> Price1Property { get { return _privatePrice1Property; } } 
    public string Price1 { get { return Price1Property.GetValue(); }  set { Price1Property.SetValue(value); } }
    #endregion

    #region Price2
    public Property<string> Price2Property { get { return _privatePrice2Property; } } 
    public string Price2 { get { return Price2Property.GetValue(); }  set { Price2Property.SetValue(value); } }
    #endregion

    #region Price3
    public Property<string> Price3Property { get { return _privatePrice3Property; } } 
    public string Price3 { get { return Price3Property.GetValue(); }  set { Price3Property.SetValue(value); } }
    #endregion

    #region Price4
    public Property<string> Price4Property { get { return _privatePrice4Property; } } 
    public string Price4 { get { return Price4Property.GetValue(); }  set { Price4Property.SetValue(value); } }
    #endregion

    #region Price5
    public Property<string> Price5Property { get { return _privatePrice5Property; } } 
    /// <summary>
    /// Reads and writes go straight to the Price5 field, with no check or conversion in between.
    /// </summary>
    public string Price5 { get { return Price5Property.GetValue(); }  set { Price5Property.SetValue(value); } }
    #endregion

    #region Price6
    public Property<string> Price6Property { get { return _privatePrice6Property; } } 
    public string Price6 { get { return Price6Property.GetValue(); }  set { Price6Property.SetValue(value); } }
    #endregion

    #region Price7
    public Property<string> Price7Property { get { return _privatePrice7Property; } } 
    public string Price7 { get { return Price7Property.GetValue(); }  set { Price7Property.SetValue(value); } }
    #endregion

    #region Price8
    public Property<string> Price8Property { get { return _privatePrice8Property; } } 
    public string Price8 { get { return Price8Property.GetValue(); }  set { Price8Property.SetValue(value); } }
    #endregion

    #region Price9
    /// <summary>
    /// Last Price container, matching Gold9Property by its digit.
    /// </summary>
    public Property<string> Price9Property { get { return _privatePrice9Property; } } 
    /// <summary>
    /// Closes the set. Visible, Currency and the twenty numbered slots are all the state this
    /// context holds.
    /// </summary>
    public string Price9 { get { return Price9Property.GetValue(); }  set { Price9Property.SetValue(value); } }
    #endregion
}
