/*
 * Bindable visibility for the inventory window, which Close toggles.
 */
using EZData;
using UnityEngine;

public class InventoryPanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    public void Close() 
    {
        // Only when opening: the other windows are closed first, then the toggle below makes this
        // one visible.
        if (!Visible)
        {
            ngui.CloseWindows();
        }
        Visible = !Visible;
    }
}
