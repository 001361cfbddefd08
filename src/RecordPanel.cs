/*
 * Wraps one bindable visibility flag, and Close toggles it, which hides the panel when shown and
 * shows it when hidden.
 */
using EZData;

public class RecordPanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public RecordPanel()
    {   
    }
    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    public void Close()
    {
        Visible = !Visible;
    }
}
