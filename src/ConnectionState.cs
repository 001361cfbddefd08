/// <summary>
/// Five connection states whose values do not follow declaration order; InitializingApplication is
/// 4.
/// </summary>
public enum ConnectionState
{
    Connected = 2,
    Connecting = 1,
    Disconnected = 0,
    Disconnecting = 3,
    InitializingApplication = 4
}
