using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does: the Login scene against the game server stand-in.
/// </summary>
public static class TestGame
{
    private static GameServer server;

    public static GameServer Server
    {
        get
        {
            if (server == null)
            {
                server = new GameServer();
                server.Start();
            }
            return server;
        }
    }

    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "PlayerPrefs-" + Guid.NewGuid().ToString("N") + ".json");
        PacketDataManager packets = Singleton<PacketDataManager>.Instance;
        packets.Clear();
        foreach (Delegate handler in packets.SocketDataDecodeCompleteMethod?.GetInvocationList() ?? new Delegate[0])
        {
            if (handler.Target is UnityEngine.Object && (UnityEngine.Object)handler.Target == null)
            {
                packets.SocketDataDecodeCompleteMethod -= (PacketDataManager.SocketDataDecodeComplete)handler;
            }
        }
        LoginScene.Build(Server.Domain);
        Engine.Frame();
    }
}
