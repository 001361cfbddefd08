/*
 * Holds the score panel's visibility plus three text values, Text, Star and Baks, each in an
 * EZData Property whose accessor pair reads and writes through it. Close toggles visibility.
 */
using EZData;

public class ScorePanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// These are kept as strings, so any count shown here is formatted by the caller before it is
    /// assigned.
    /// </summary>
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateStarProperty = new Property<string>();
    private readonly Property<string> _privateBaksProperty = new Property<string>();

    public ScorePanel()
    {   
    }
    #region Visible
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    public void Close()
    {
        // A toggle, not a hide: calling it on a hidden panel makes it visible.
        Visible = !Visible;
    }

    #region Text
    public Property<string> TextProperty { get { return _privateTextProperty; } } 
    public string Text { get { return TextProperty.GetValue(); }  set { TextProperty.SetValue(value); } }
    #endregion

    #region Star
    public Property<string> StarProperty { get { return _privateStarProperty; } } 
    public string Star { get { return StarProperty.GetValue(); }  set { StarProperty.SetValue(value); } }
    #endregion

    #region Baks
    public Property<string> BaksProperty { get { return _privateBaksProperty; } } 
    public string Baks { get { return BaksProperty.GetValue(); }  set { BaksProperty.SetValue(value); } }
    #endregion

}
