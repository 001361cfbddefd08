/// <summary>
/// Three rigid-body serialize choices; OnlyVelocity is 0 and therefore the default.
/// </summary>
public enum OnSerializeRigidBody
{
    All = 2,
    OnlyAngularVelocity = 1,
    OnlyVelocity = 0
}
