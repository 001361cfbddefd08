/// <summary>
/// Two choices with default numbering, so TakeFromModel, value 0, is the default.
/// </summary>
public enum NguiBindingInitialValue
{
    TakeFromModel,
    TakeFromView
}
