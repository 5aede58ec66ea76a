/*
 * Enumerates network event kinds from None at 0 to ShutDown at 5.
 */
using UnityEngine;
public enum NetEventType
{
    None,
    Accept,
    Connecting,
    Connected,
    Disconnect,
    ShutDown,
}
