/*
 * Seven disconnect causes, each given an explicit hexadecimal code instead of default sequential
 * numbering.
 */
using System;

public enum DisconnectCause
{
    DisconnectByServer = 0x411,
    DisconnectByServerLogic = 0x413,
    DisconnectByServerUserLimit = 0x412,
    Exception = 0x402,
    ExceptionOnConnect = 0x3ff,
    InternalReceiveException = 0x40f,
    TimeoutDisconnect = 0x410
}
