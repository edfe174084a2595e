/*
 * Drives the login flow of a started test game against TestGame.Server and checks what the server
 * receives. Packets are read from the server's Received list under a lock, counting from a start
 * index taken before the action, so only packets sent after it are seen. SocketLoginAfter clicks a
 * login button, waits for LoginManager to report success and returns the single socket login
 * packet read past its user id. Other tests cover an unreachable web server, Android permission
 * answers, a dropped socket with its thirty-second retry window, scene loading, quitting and the
 * ordering of queued tasks behind their pre-tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.evrebex.texaspoker.purchase;
using com.ralroria.socialpoker;
using com.unity3d.player;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    private static bool LoggedIn()
    {
        return MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess;
    }

    /// <summary>
    /// Returns the bodies of packets with command cmd that came after the first start entries; the
    /// lock is held for the whole query, so the list is not read while another holder of that lock
    /// changes it.
    /// </summary>
    private static List<byte[]> Received(int start, ushort cmd)
    {
        lock (TestGame.Server.Received)
        {
            return TestGame.Server.Received.Skip(start).Where(p => p.Key == cmd).Select(p => p.Value).ToList();
        }
    }

    private static int ReceivedCount()
    {
        lock (TestGame.Server.Received)
        {
            return TestGame.Server.Received.Count;
        }
    }

    /// <summary>
    /// Exactly one login packet must arrive after start; its first field must be the player's
    /// UserId, and the buffer is returned positioned after it so callers read the strings that
    /// follow.
    /// </summary>
    private static ByteBuffer SocketLoginAfter(string button)
    {
        TestGame.Start();
        int start = ReceivedCount();
        Assert.True(Engine.Click(button));
        Assert.True(Engine.RunUntil(LoggedIn));
        ByteBuffer login = new ByteBuffer(Received(start, 20486).Single());
        Assert.Equal(Singleton<Player>.Instance.UserId, login.ReadUint());
        return login;
    }

    [Fact]
    public void GuestLoginLogsInOnTheSocketThenSendsHeartbeats()
    {
        ByteBuffer login = SocketLoginAfter("TuButton");
        // For a guest the next string is empty, followed by the token and the device model; the
        // HTTP login carries a uuid and an empty fbid.
        Assert.Equal(string.Empty, login.ReadUTF8String());
        Assert.Equal(Singleton<Player>.Instance.Token, login.ReadUTF8String());
        Assert.Equal(Singleton<DeviceInfomation>.Instance.DevModel, login.ReadUTF8String());
        Assert.Matches("^/login.php uuid=\\w+&fbid=$", TestGame.Server.Requests.Last(r => r.StartsWith("/login.php")));

        // A fresh count is taken after login, so exactly one packet with command 4096 is expected
        // from the ten seconds advanced.
        int start = ReceivedCount();
        Engine.Advance(10);
        Assert.True(Engine.RunUntil(() => Received(start, 4096).Count == 1));
    }

    [Fact]
    public void FacebookLoginSendsTheFbidInTheSocketLogin()
    {
        ByteBuffer login = SocketLoginAfter("FBButton");
        Assert.Equal(Config.LoginType.kLoginTypeFb, Singleton<Player>.Instance.PlayerLoginType);
        // For Facebook the string after the user id is FB.UserId instead of the guest's empty
        // string.
        Assert.Equal(FB.UserId, login.ReadUTF8String());
    }

    [Fact]
    public void UnreachableWebServerShowsTheNetworkErrorAndStays()
    {
        TestGame.Start();
        // Started and stopped at once, this server leaves a domain that nothing answers on; every
        // public DomainConfig field is pointed at it so no country finds a live server.
        GameServer down = new GameServer();
        down.Start();
        down.Stop();
        DomainConfig config = Object.FindObjectOfType<DomainConfig>();
        foreach (FieldInfo field in typeof(DomainConfig).GetFields())
        {
            field.SetValue(config, down.Domain);
        }
        MonoBehaviorSingleton<LoginManager>.Instance.TouristLogin();
        Assert.True(Engine.RunUntil(() => Engine.Find("TokenErrorBox") != null));
        // After the error box is dismissed, no scene has been loaded and no socket is open.
        Assert.True(Engine.Click("OkButton"));
        Assert.Null(MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName);
        Assert.False(MonoBehaviorSingleton<SocketManager>.Instance.IsSocketConnect());
    }

    [Theory]
    [InlineData("OnGranter")]
    [InlineData("OnDenied")]
    public void PermissionAnswerLogsInAsGuest(string answer)
    {
        TestGame.Start();
        // Both answers, including the OnGranter spelling the messages use, end in a guest login.
        UnityPlayer.UnitySendMessage("AndroidPermissionGranter", answer, PermissionsManager.EXTERNAL_STORAGE);
        Assert.True(Engine.RunUntil(LoggedIn));
        Assert.Equal(Config.LoginType.kLoginTypeTourist, Singleton<Player>.Instance.PlayerLoginType);
    }

    [Fact]
    public void RationaleAsksAgainAndNeverAskOffersTheSettings()
    {
        // The plugin's call list is fetched before Start and read after each step, its last entry
        // being the most recent native call.
        List<string> calls = UnityPlugin.instance().calls;
        TestGame.Start();
        UnityPlayer.UnitySendMessage("AndroidPermissionGranter", "OnRationale", PermissionsManager.EXTERNAL_STORAGE);
        Engine.Frame();
        // OK on the rationale dialog asks for the same permission again.
        Assert.True(Engine.Click("OkButton"));
        Assert.Equal("RequestPermission(" + PermissionsManager.EXTERNAL_STORAGE + ")", calls.Last());
        Assert.True(Engine.RunUntil(LoggedIn));

        TestGame.Start();
        // After never-ask the login still goes ahead; the dialog's right button then opens the
        // app's settings page.
        UnityPlayer.UnitySendMessage("AndroidPermissionGranter", "OnDeniedNeverAsk", PermissionsManager.EXTERNAL_STORAGE);
        Assert.True(Engine.RunUntil(LoggedIn));
        Assert.True(Engine.Click("RightButton"));
        Assert.Equal("GotoAppDetailsSetting()", calls.Last());
    }

    [Fact]
    public void DroppedSocketRetriesForThirtySecondsThenShowsTheNetworkError()
    {
        TestGame.Start();
        GameServer lost = new GameServer();
        lost.Start();
        SocketManager sockets = MonoBehaviorSingleton<SocketManager>.Instance;
        // Points the socket at a second server, so stopping and dropping it leaves TestGame.Server
        // untouched.
        sockets.HttpLoginSuccese("127.0.0.1", lost.SocketPort.ToString());
        Assert.True(Engine.RunUntil(LoggedIn));
        List<string> logs = new List<string>();
        Engine.Logged += logs.Add;
        lost.Stop();
        lost.DropClients();
        // Stopping the server and dropping its clients makes SocketManager add a SocketReconnect
        // component.
        Assert.True(Engine.RunUntil(() => sockets.GetComponent<SocketReconnect>() != null));

        // At 29.5 seconds the socket still counts as connected after nine logged login attempts to
        // the lost port; one more second passes the thirty-second window, giving the network error
        // and, on OK, the Login scene.
        Engine.Advance(29.5f);
        Assert.True(sockets.IsSocketConnect());
        Assert.Equal(9, logs.Count(l => l.Contains("SocketLogin 127.0.0.1:" + lost.SocketPort)));
        Engine.Advance(1);
        Engine.Logged -= logs.Add;
        Assert.False(sockets.IsSocketConnect());
        Assert.Equal("Network error, please check your connection and log in again.", TestGame.TextOf("Content"));
        Assert.True(Engine.Click("OkButton"));
        Assert.Equal("Login", MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName);
    }

    [Fact]
    public void DroppedSocketLogsInAgainWhenTheServerAnswers()
    {
        SocketLoginAfter("TuButton");
        SocketManager sockets = MonoBehaviorSingleton<SocketManager>.Instance;
        int start = ReceivedCount();
        TestGame.Server.DropClients();
        // start was taken after the first login, so the single login packet checked at the end is
        // the reconnect's, and the SocketReconnect component must be gone three seconds after that
        // login succeeds.
        Assert.True(Engine.RunUntil(() => !LoggedIn()));
        Engine.Advance(3);
        Assert.True(Engine.RunUntil(LoggedIn));
        Engine.Advance(3);
        Assert.Null(sockets.GetComponent<SocketReconnect>());
        Assert.Single(Received(start, 20486));
    }

    [Fact]
    public void LoadingTheLoginSceneDisconnects()
    {
        SocketLoginAfter("TuButton");
        SocketManager sockets = MonoBehaviorSingleton<SocketManager>.Instance;
        bool ran = false;
        // Loading the Login scene is expected to complete Socket_Disconnect, running the queued
        // callback at once, and no reconnect starts within the five seconds that follow.
        MonoBehaviorSingleton<TaskManager>.Instance.AddTask(new CallbackTask(() => ran = true, 0, TaskName.Socket_Disconnect));
        SceneLoaderManager.LoadNoTaskOnlyScene("Login");
        Assert.True(ran);
        Assert.False(LoggedIn());
        Engine.Advance(5);
        Assert.False(sockets.IsSocketConnect());
        Assert.Null(sockets.GetComponent<SocketReconnect>());
    }

    [Fact]
    public void QuittingStopsHeartbeatsDropsQueuedPacketsAndDisconnects()
    {
        SocketLoginAfter("TuButton");
        SocketManager sockets = MonoBehaviorSingleton<SocketManager>.Instance;
        // A packet is queued before quitting; Quit stops the heartbeat invoke at once, and after
        // one frame the socket is closed with no token error box shown.
        Singleton<PacketDataManager>.Instance.AddData(new byte[] { 0x8B, 0x40, 0, 0 }, 4);
        Application.Quit();
        Assert.False(sockets.IsInvoking("UpdateGameClientHeartbeat"));
        Engine.Frame();
        Assert.False(sockets.IsSocketConnect());
        Assert.Null(Engine.Find("TokenErrorBox"));
    }

    [Fact]
    public void TasksRunAfterTheirPreTasksUntilCancelled()
    {
        TestGame.Start();
        TaskManager tasks = MonoBehaviorSingleton<TaskManager>.Instance;
        List<string> done = new List<string>();
        // "after push" waits for CancelPush and the CancelPushTask waits for Socket_Disconnect,
        // while "first" has no pre-task and runs when added; DisconnectSocket then releases the
        // chain in order.
        tasks.AddTask(new CallbackTask(() => done.Add("after push"), 100, TaskName.CancelPush));
        tasks.AddTask(new CancelPushTask(50, TaskName.Socket_Disconnect));
        tasks.AddTask(new CallbackTask(() => done.Add("first"), 10));
        Assert.Equal(new[] { "first" }, done);
        MonoBehaviorSingleton<SocketManager>.Instance.DisconnectSocket();
        Assert.Equal(new[] { "first", "after push" }, done);

        // ForceCancelTask drops the queued task, so the next disconnect runs nothing new and the
        // count stays at 2.
        tasks.AddTask(new CallbackTask(() => done.Add("cancelled"), 100, TaskName.Socket_Disconnect));
        tasks.ForceCancelTask();
        MonoBehaviorSingleton<SocketManager>.Instance.DisconnectSocket();
        Assert.Equal(2, done.Count);
    }
}
