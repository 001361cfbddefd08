/// <summary>
/// Three log levels; by value Informational (1) sits between ErrorsOnly and Full.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly = 0,
    Full = 2,
    Informational = 1
}
