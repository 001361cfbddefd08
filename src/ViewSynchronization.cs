/// <summary>
/// Implicit values in declaration order; Off is zero and therefore the default.
/// </summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable
}
