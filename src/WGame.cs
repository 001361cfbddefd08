/*
 * Holds one bindable bool, Visible, whose plain property reads and writes through the same stored
 * Property object.
 */
using EZData;

public class WGame : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion
}
