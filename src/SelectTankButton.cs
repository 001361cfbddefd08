/*
 * Holds two bindable flags for showing the right and left controls, and forwards Right and Left
 * presses as Unity messages to the object named "Profile UI".
 */
using EZData;
using UnityEngine;

public class SelectTankButton : Context
{
    private readonly Property<bool> _privateVisibleRightProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleLeftProperty = new Property<bool>();

    public SelectTankButton()
    {
    }

    #region VisibleRight
    public Property<bool> VisibleRightProperty { get { return _privateVisibleRightProperty; } }
    public bool VisibleRight { get { return VisibleRightProperty.GetValue(); } set { VisibleRightProperty.SetValue(value); } }
    #endregion

    #region VisibleLeft
    public Property<bool> VisibleLeftProperty { get { return _privateVisibleLeftProperty; } }
    public bool VisibleLeft { get { return VisibleLeftProperty.GetValue(); } set { VisibleLeftProperty.SetValue(value); } }
    #endregion

    public void Right()
    {
        // GameObject.Find looks up an active object by name on each call and returns null if none
        // exists, which makes SendMessage throw. DontRequireReceiver only suppresses the error
        // when the object has no Right method.
        GameObject.Find("Profile UI").SendMessage("Right", SendMessageOptions.DontRequireReceiver);
    }

    public void Left()
    {
        GameObject.Find("Profile UI").SendMessage("Left", SendMessageOptions.DontRequireReceiver);
    }

}
