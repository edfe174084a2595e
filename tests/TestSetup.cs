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
        Singleton<PacketDataManager>.Instance.Clear();
        Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod = Alive(Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod);
        Singleton<EventSystem>.Instance.loginSceneLoadCompleteHandler = Alive(Singleton<EventSystem>.Instance.loginSceneLoadCompleteHandler);
        LoginScene.Build(Server.Domain);
        Engine.Frame();
    }

    /// <summary>
    /// Loads a view from its bundle and instantiates it, as the game's callers do, then runs a frame.
    /// </summary>
    public static GameObject Open(string assetName, string bundleName)
    {
        GameObject view = null;
        MonoBehaviorSingleton<AssetManager>.Instance.LoadAssetBundle(assetName, bundleName, null, requester => view = (GameObject)UnityEngine.Object.Instantiate(requester.GetObject(assetName)));
        Engine.Frame();
        return view;
    }

    public static string TextOf(string name)
    {
        return Engine.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// The handlers less those of objects the last scene left behind (Engine.Reset sends no OnDestroy).
    /// </summary>
    private static T Alive<T>(T handlers) where T : Delegate
    {
        foreach (Delegate handler in handlers?.GetInvocationList() ?? new Delegate[0])
        {
            if (handler.Target is UnityEngine.Object && (UnityEngine.Object)handler.Target == null)
            {
                handlers = (T)Delegate.Remove(handlers, handler);
            }
        }
        return handlers;
    }
}
