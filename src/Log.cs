/*
 * Logging helpers over Unity's Debug. PrintLog prefixes the channel, so Socket gives "[Socket]
 * msg"; warnings get no prefix.
 */
using UnityEngine;

public enum LogChannel
{
    IAP,
    IOSUUIDManager,
    Purchase,
    Gcm,
    Applink,
    SwitchApp,
    ServerConfig,
    ServerRouter,
    Socket
}

public class Log
{
    public static void PrintLog(string msg, LogChannel channel)
    {
        Debug.Log("[" + channel + "] " + msg);
    }

    public static void PrintLogWarring(string msg)
    {
        Debug.LogWarning(msg);
    }
}
