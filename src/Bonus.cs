/*
 * Holds the values a view can bind to: one Visible flag, six colors ColorDay1 to ColorDay6 and
 * four strings Rasxod1 to Rasxod4. Each value sits in a private readonly Property and is exposed
 * twice, as the Property object and as a plain value that goes through GetValue and SetValue.
 * Close is the only method and works by flipping Visible.
 */
using EZData;
using UnityEngine;

public class Bonus : Context
{
    /// <summary>
    /// Readonly fields keep one Property object per value for the context's whole life, so anything
    /// that got it through an XProperty accessor keeps seeing later writes.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    /// <summary>
    /// Each day color is a separate Property, so setting ColorDay1 leaves the other five as they
    /// were.
    /// </summary>
    private readonly Property<Color> _privateColorDay1Property = new Property<Color>();
    private readonly Property<Color> _privateColorDay2Property = new Property<Color>();
    private readonly Property<Color> _privateColorDay3Property = new Property<Color>();
    private readonly Property<Color> _privateColorDay4Property = new Property<Color>();
    private readonly Property<Color> _privateColorDay5Property = new Property<Color>();
    private readonly Property<Color> _privateColorDay6Property = new Property<Color>();
    /// <summary>
    /// The four strings are stored as given; this class does no formatting or parsing of them.
    /// </summary>
    private readonly Property<string> _privateRasxod1Property = new Property<string>();
    private readonly Property<string> _privateRasxod2Property = new Property<string>();
    private readonly Property<string> _privateRasxod3Property = new Property<string>();
    private readonly Property<string> _privateRasxod4Property = new Property<string>();

    #region Visible
    /// <summary>
    /// The Property accessor has no setter and returns the same field every time, while the value
    /// accessor keeps no copy and goes to the Property on each get and set.
    /// </summary>
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region ColorDay1
    public Property<Color> ColorDay1Property { get { return _privateColorDay1Property; } } 
    /// <summary>
    /// Color is a struct, so ColorDay1 returns a copy: to change one channel, read the color, edit
    /// the copy and assign it back, which is what reaches SetValue.
    /// </summary>
    public Color ColorDay1 { get { return ColorDay1Property.GetValue(); }  set { ColorDay1Property.SetValue(value); } }
    #endregion

    #region ColorDay2
    public Property<Color> ColorDay2Property { get { return _privateColorDay2Property; } } 
    public Color ColorDay2 { get { return ColorDay2Property.GetValue(); }  set { ColorDay2Property.SetValue(value); } }
    #endregion

    #region ColorDay3
    public Property<Color> ColorDay3Property { get { return _privateColorDay3Property; } } 
    public Color ColorDay3 { get { return ColorDay3Property.GetValue(); }  set { ColorDay3Property.SetValue(value); } }
    #endregion

    #region ColorDay4
    public Property<Color> ColorDay4Property { get { return _privateColorDay4Property; } } 
    public Color ColorDay4 { get { return ColorDay4Property.GetValue(); }  set { ColorDay4Property.SetValue(value); } }
    #endregion

    #region ColorDay5
    public Property<Color> ColorDay5Property { get { return _privateColorDay5Property; } } 
    public Color ColorDay5 { get { return ColorDay5Property.GetValue(); }  set { ColorDay5Property.SetValue(value); } }
    #endregion

    #region ColorDay6
    public Property<Color> ColorDay6Property { get { return _privateColorDay6Property; } } 
    public Color ColorDay6 { get { return ColorDay6Property.GetValue(); }  set { ColorDay6Property.SetValue(value); } }
    #endregion

    #region Rasxod1
    public Property<string> Rasxod1Property { get { return _privateRasxod1Property; } } 
    public string Rasxod1 { get { return Rasxod1Property.GetValue(); }  set { Rasxod1Property.SetValue(value); } }
    #endregion

    #region Rasxod2
    public Property<string> Rasxod2Property { get { return _privateRasxod2Property; } } 
    public string Rasxod2 { get { return Rasxod2Property.GetValue(); }  set { Rasxod2Property.SetValue(value); } }
    #endregion

    #region Rasxod3
    public Property<string> Rasxod3Property { get { return _privateRasxod3Property; } } 
    public string Rasxod3 { get { return Rasxod3Property.GetValue(); }  set { Rasxod3Property.SetValue(value); } }
    #endregion

    #region Rasxod4
    public Property<string> Rasxod4Property { get { return _privateRasxod4Property; } } 
    public string Rasxod4 { get { return Rasxod4Property.GetValue(); }  set { Rasxod4Property.SetValue(value); } }
    #endregion

    public void Close()
    {
        // Flips rather than clears the flag, so Close on a hidden context makes it visible, and
        // two calls in a row leave Visible as it was.
        Visible = !Visible;
    }
}
