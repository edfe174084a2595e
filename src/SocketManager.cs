/*
 * Owns the single game socket connection. It creates a SocketLogin component after HTTP login,
 * pumps the packet manager every FixedUpdate, and sends a heartbeat every 10 seconds while logged
 * in. It tears the socket down when the login scene loads or the app quits. Reconnection runs
 * through a SocketReconnect component, which calls ReconnectOneTime for each attempt and
 * ReconnectOver when it ends. Outgoing packets are dropped while that component exists, and the
 * last server address is kept so a reconnect outside room scenes can rebuild the socket.
 */
using UnityEngine;
using com.ralroria.socialpoker;

public class SocketManager : MonoBehaviorSingleton<SocketManager>
{
    private string serverIp;
    private string serverPort;
    private bool isLoginAndEnterRoom = false;

    [SerializeField]
    private GameObject socketLoginObj;
    public SocketLogin socketLogin;
    /// <summary>
    /// Fetched once when the component is created, so UpdatePacketManager always pumps this same
    /// instance.
    /// </summary>
    private PacketDataManager instancePacketDataManager = Singleton<PacketDataManager>.Instance;
    public bool initialized = false;
    private Reconnect reconnect;

    // Whether need to reconnect
    public bool needReconnect = true;
    void Start()
    {
        // The first heartbeat is due after 10 seconds and then every 10; each one sends only after
        // login has succeeded.
        InvokeRepeating("UpdateGameClientHeartbeat", 10f, 10f);
        initialized = true;
        // Subscribed here and removed again in OnDestroyed.
        Singleton<EventSystem>.Instance.loginSceneLoadCompleteHandler += LoginSceneLoadComplete;
    }
    public override void Init()
    {
    }
    void FixedUpdate()
    {
        UpdatePacketManager();
    }
    void LoginSceneLoadComplete()
    {
        DisconnectSocket();
    }

    public void SendPacket(Packet p)
    {
        // if this SocketLogin is breaking down, don't send any message.
        if (socketLogin != null && reconnect == null )
        {
            socketLogin.SendPacket(p);
        }
    }

    public void DisconnectSocket()
    {
        // The login and enter-room flags are cleared even when no socket exists.
        Singleton<RoomManager>.Instance.isSendEnterRoomCmd = false;
        MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess = false;
        if (socketLogin != null)
        {
            // The reconnect handlers are detached and the component removed before the manual
            // disconnect.
            ClearReconnect();
            socketLogin.ManuallyDisconnectSocket();
        }
        else
        {
            // If Socket Login is null, means socket is not connected, should call TaskCompleted to let login scene start again.
            MonoBehaviorSingleton<TaskManager>.Instance.TaskCompleted(TaskName.Socket_Disconnect);
        }
    }
    void OnApplicationQuit()
    {
        ApplicationQuit();
        if (IsInvoking("UpdateGameClientHeartbeat"))
        {
            CancelInvoke("UpdateGameClientHeartbeat");
        }
        // when exit application by taking different ways, if there is soket connection, should disconnect it.
        if (socketLogin != null)
        {
            ClearReconnect();
            // On quit the packet manager is cleared before the socket is closed.
            Singleton<PacketDataManager>.Instance.Clear();
            socketLogin.ManuallyDisconnectSocket();
        }
    }

    private void UpdatePacketManager()
    {
        instancePacketDataManager.Update();
    }

    private void UpdateGameClientHeartbeat()
    {
        if (socketLogin != null && MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess)
        {
            SendPacket(HeartbeatCode.Heartbeat());
        }
    }

    private void CreatSocketConnect(string ip, string port)
    {
        // Only one SocketLogin may exist; a second request is ignored with a warning, and its
        // address is not stored.
        if (socketLogin != null)
        {
            Debug.LogWarning("Had a socket login ,don't creat another one!");
            return;
        }

        // A fresh connection turns reconnects back on after ReconnectOver has turned them off.
        needReconnect = true;

        socketLoginObj.AddComponent<SocketLogin>();

        socketLogin = socketLoginObj.GetComponent<SocketLogin>();

        if (socketLogin == null)
        {
            Debug.LogWarning("creat socket error!");
            return;
        }

        socketLogin.socketLoginFailHandler += SocketLoginFail;
        // Saved so ReconnectOneTime can rebuild the socket after it has been deleted.
        serverIp = ip;
        serverPort = port;
        Connect(ip, port);
    }
    public void DeleteSocketLogin()
    {
        if (socketLogin != null)
        {
            Log.PrintLog("DeleteSocketLogin", LogChannel.Socket);
            // The fail handler is detached before DestroyImmediate, so this component can no
            // longer call SocketLoginFail.
            socketLogin.socketLoginFailHandler = null;
            DestroyImmediate(socketLogin);
            socketLogin = null;
        }
    }

    public void SocketLoginFail()
    {
        // Marks the player as logged out and removes the socket, so IsSocketConnect then returns
        // false.
        Singleton<Player>.Instance.isLogout = true;
        DeleteSocketLogin();

    }
    private void Connect(string ip, string port)
    {
        if (socketLogin != null)
        {
            socketLogin.StartSocketLogin(ip, port);
        }
    }

    public void HttpLoginSuccese(string ip, string port)
    {
        CreatSocketConnect(ip, port);
    }

    public bool IsSocketConnect()
    {
        return socketLogin != null;
    }

    public void StartReconnect()
    {
        // Does nothing once ReconnectOver has cleared needReconnect; otherwise it creates the
        // reconnect component or restarts the one that exists.
        if (needReconnect)
        {
            if (reconnect == null)
            {
                CreatReconnect();
            }
            else
            {
                reconnect.StartReconnect();
            }
        }
    }

    public void CreatReconnect()
    {
        Debug.LogWarning("CreatReconnect");
        if (reconnect != null)
        {
            Debug.LogWarning("is reconnecting, don't creat!");
            return;
        }
        gameObject.AddComponent<SocketReconnect>();
        reconnect = gameObject.GetComponent<SocketReconnect>();
        reconnect.reconnectOneTimeHandler += ReconnectOneTime;
        reconnect.reconnectOverHandler += ReconnectOver;
        // The timeout of 30 is set before the first attempt starts.
        reconnect.SetTimeout(30);
        reconnect.StartReconnect();
    }
    public void ReconnectOneTime()
    {
        if (needReconnect)
        {
            // In the Room and MultipleGuessCard scenes, reconnecting is handed to
            // ApplicationManager.ReconnectAtRoom; elsewhere the socket is rebuilt from the saved
            // address if needed and then told to reconnect.
            if (MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName == "Room" ||
                MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName == "MultipleGuessCard")
            {
                ApplicationManager.ReconnectAtRoom();
            }
            else
            {
                if (socketLogin == null)
                {
                    CreatSocketConnect(serverIp, serverPort);
                }
                socketLogin.StartReconnect();
            }
        }
    }
    public void ClearReconnect()
    {
        if (reconnect != null)
        {
            reconnect.reconnectOneTimeHandler = null;
            reconnect.reconnectOverHandler = null;
            Destroy(reconnect);
        }
    }
    public void ReconnectOver()
    {
        // Clearing needReconnect first stops any further StartReconnect or ReconnectOneTime work
        // until a new socket is created.
        needReconnect = false;
        ClearReconnect();
        SocketLoginFail();
        //Network error message
        Singleton<SocketErrorManager>.Instance.NetworkErrorTasks(true); 
    }
    protected override void OnDestroyed()
    {
        base.OnDestroyed();
        // Removes the login-scene subscription added in Start.
        Singleton<EventSystem>.Instance.loginSceneLoadCompleteHandler -= LoginSceneLoadComplete;
    }
}
