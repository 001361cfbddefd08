/// <summary>
/// Five transform serialize choices numbered 0 to 4, with OnlyPosition as default.
/// </summary>
public enum OnSerializeTransform
{
    All = 4,
    OnlyPosition = 0,
    OnlyRotation = 1,
    OnlyScale = 2,
    PositionAndRotation = 3
}
