/*
 * Holds a Visible flag and an Error string for binding, each in a readonly Property with a plain
 * value accessor over it.
 */
using EZData;

public class ErrorPanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateErrorProperty = new Property<string>();

    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region Error
    public Property<string> ErrorProperty { get { return _privateErrorProperty; } } 
    public string Error { get { return ErrorProperty.GetValue(); }  set { ErrorProperty.SetValue(value); } }
    #endregion

    public void Close()
    {
        // Toggles Visible, so calling Close while the panel is hidden shows it.
        Visible = !Visible;
    }
}
