/// <summary>
/// Binding direction choices; TwoWay is 0, making it the enum's default value.
/// </summary>
public enum NguiBindingDirection
{
    ModelToViewOnly = 1,
    TwoWay = 0,
    ViewToModelOnly = 2
}
