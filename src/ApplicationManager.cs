using System;
using UnityEngine;

public class ApplicationManager
{
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static string AppVersion()
    {
        return "1.0.0";
    }

    /// <summary>
    /// The room scenes are not part of this client: nothing to reconnect there.
    /// </summary>
    public static void ReconnectAtRoom()
    {
        Debug.LogWarning("ReconnectAtRoom");
    }
}
