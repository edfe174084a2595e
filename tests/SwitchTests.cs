/*
 * Tests SwitchApp, which fetches an app-migration config from the game server. Depending on the
 * config's flags, it shows a tip popup, starts the new app or opens a URL. Start resets the
 * recording plugin and can mark com.new.app as installed. Fetch makes the test server serve a
 * temporary JSON file, requests the config and runs until SwitchApp reports a response. Listen
 * gets a free loopback port, used either stopped at once to refuse connections or left running to
 * accept them and never answer.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.evrebex.texaspoker.purchase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SwitchTests
{
    private const string Tip = "SwitchAppTipView(Clone)";
    private static SwitchApp Switch => MonoBehaviorSingleton<SwitchApp>.Instance;

    private static UnityPlugin Start(bool installed)
    {
        TestGame.Start();
        UnityPlugin plugin = UnityPlugin.instance();
        plugin.calls.Clear();
        plugin.installedApps.Clear();
        if (installed)
        {
            plugin.installedApps.Add("com.new.app");
        }
        return plugin;
    }

    private static string Config(string enable, string jump, string force, string message = "", string backOld = "1")
    {
        // Parameter order differs from the JSON key order: enable, auto_jump, force_switch_new,
        // message, display_back_to_old. display_interval is always empty.
        return $"{{'enable':'{enable}','display_interval':'','message':'{message}','auto_jump':'{jump}','new_app_url':'com.new.app',"
            + $"'display_back_to_old':'{backOld}','force_switch_new':'{force}'}}".Replace('\'', '"');
    }

    private static void Fetch(string json)
    {
        string original = TestGame.Server.MigrationFile;
        TestGame.Server.MigrationFile = Path.GetTempFileName();
        File.WriteAllText(TestGame.Server.MigrationFile, json);
        Switch.GetSwitchAppConfig();
        bool answered = Engine.RunUntil(() => Switch.isResponse);
        Engine.Frame();
        // The server's file path is put back before the assertion, so a failed wait does not leave
        // later tests reading the temporary file.
        TestGame.Server.MigrationFile = original;
        Assert.True(answered);
    }

    private static string TextOf(string path)
    {
        return Engine.Find(Tip).transform.FindChild(path).GetComponent<Text>().text;
    }

    private static TcpListener Listen(out string domain)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        domain = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        return listener;
    }

    [Fact]
    public void SwitchConfigShowsTheTip()
    {
        Start(false);
        Fetch(Config("1", "0", "0", "Move now"));
        // An empty display_interval becomes the default of 24 * 3600 = 86400 seconds.
        Assert.Equal(24 * 3600, Switch.result.displayInterval);
        Assert.Equal("com.new.app", Switch.packageName);
        Assert.Equal("Move now", TextOf("ContinueButtonGroup/TipContent"));

        int asked = TestGame.Server.Requests.Count;
        // A second request inside the interval sends nothing to the server.
        Switch.GetSwitchAppConfig();
        Engine.Advance(1);
        Assert.Equal(asked, TestGame.Server.Requests.Count);
    }

    [Fact]
    public void SwitchConfigBranches()
    {
        UnityPlugin plugin = Start(true);
        // Installed app with auto_jump 1 starts the new app.
        Fetch(Config("1", "1", "0"));
        Assert.Contains("StartApp(com.new.app)", plugin.calls);

        plugin = Start(true);
        // force_switch_new 1 also starts the installed app and shows no tip.
        Fetch(Config("1", "0", "1"));
        Assert.Contains("StartApp(com.new.app)", plugin.calls);
        Assert.Null(Engine.Find(Tip));

        Start(false);
        // On the iPhone platform, when the app can be opened, auto_jump opens a URL with the app
        // scheme and a json query instead of calling the plugin.
        Application.platform = RuntimePlatform.IPhonePlayer;
        SwitchApp ios = Switch;
        Engine.Frame();
        ios.canOpenApp = true;
        Fetch(Config("1", "1", "0"));
        Assert.StartsWith(SwitchApp.appScheme + "://?json=", Application.openedURLs.Single());

        Start(false);
        // An enable value of "2" reads as disabled. A JSON null message stays null while enable
        // "1" is still read.
        Fetch(Config("2", "1", "1"));
        Assert.False(Switch.result.enable);
        SwitchAppConfigResult withNull = new SwitchAppConfigResult("{\"enable\":\"1\",\"message\":null}");
        Assert.True(withNull.enable);
        Assert.Null(withNull.message);

        Start(false);
        MonoBehaviorSingleton<ServerRouteManager>.Instance.originalCountry = Country.WORLD;
        // With WORLD as the original country the config reads as disabled. A fetch then reports a
        // response at once, without running the engine.
        Assert.False(new SwitchAppConfigResult(Config("1", "0", "0")).enable);
        Switch.GetSwitchAppConfig();
        Assert.True(Switch.isResponse);

        Start(false);
        // The listener is stopped at once, so connecting fails. SwitchApp still reports a
        // response, and leaves result null.
        Listen(out string closed).Stop();
        Engine.FindAll<DomainConfig>()[0].hungaryDomain = closed;
        Switch.GetSwitchAppConfig();
        Assert.True(Engine.RunUntil(() => Switch.isResponse));
        Assert.Null(Switch.result);
    }

    [Fact]
    public void SwitchConfigRequestRestartsAfterItsTimeout()
    {
        Start(false);
        TcpListener silent = Listen(out string domain);
        DomainConfig domains = Engine.FindAll<DomainConfig>()[0];
        domains.hungaryDomain = domain;
        Switch.GetSwitchAppConfig();
        // The silent listener accepts the connection but never answers; 29 s is not yet enough to
        // end the request.
        Engine.Advance(29);
        Assert.False(Switch.isResponse);
        domains.hungaryDomain = TestGame.Server.Domain;
        // 29 + 1.1 = 30.1 s passes the request's time limit. The retry goes to the real server,
        // whose domain was just restored.
        Engine.Advance(1.1f);
        bool answered = Engine.RunUntil(() => Switch.isResponse);
        silent.Stop();
        Assert.True(answered);
        Assert.NotNull(Switch.result);
    }

    [Fact]
    public void TipPopupShowsOncePerInterval()
    {
        UnityPlugin plugin = Start(false);
        // display_back_to_old "0" with the app not installed shows the force-download group only.
        Switch.result = new SwitchAppConfigResult(Config("1", "0", "0", "", "0"));
        SwitchAppTipView.ShowSwitchAppTip(false);
        Assert.Equal("A new version of the game is available. Download it now!", TextOf("ForceDownloadButtonGroup/TipContent"));
        Assert.Null(Engine.Find("ContinueButtonGroup"));
        // Downloading opens the store page for the package, closes the tip and finishes the
        // activity through the plugin.
        Engine.Click("DownloadButton");
        Engine.Frame();
        Assert.Null(Engine.Find(Tip));
        Assert.Contains("market://details?id=com.new.app", Application.openedURLs);
        Assert.Contains("FinishUnityActivity()", plugin.calls);

        // Inside the same interval the tip is not shown again. Passing true below shows it anyway.
        SwitchAppTipView.ShowSwitchAppTip(false);
        Assert.Null(Engine.Find(Tip));

        plugin.installedApps.Add("com.new.app");
        Switch.result = new SwitchAppConfigResult(Config("1", "0", "0"));
        SwitchAppTipView.ShowSwitchAppTip(true);
        Assert.Equal("The new version of the game is installed. Open it now!", TextOf("ContinueButtonGroup/TipContent"));
        Assert.Equal("Open", TextOf("ContinueButtonGroup/DownloadButton/Text"));
        Engine.Click("ContinueButton");
        Engine.Frame();
        Assert.Null(Engine.Find(Tip));
    }

    [Fact]
    public void TimeoutCallsBackUnlessRemoved()
    {
        TestGame.Start();
        GameObject target = new GameObject("Target");
        int calls = 0;
        // Worked times: nothing at 1.9 s, one call once 2.1 s have passed for the 2 s timeout.
        Timeout.AddTimeoutTo(target, () => calls++, 2);
        Engine.Advance(1.9f);
        Assert.Equal(0, calls);
        Engine.Advance(0.2f);
        Assert.Equal(1, calls);

        Timeout.AddTimeoutTo(target, () => calls++, 2);
        // Removing the timeout before it fires means it never calls back.
        Timeout.RemoveTimeout(target);
        Engine.Advance(5);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ServerConfigIsReadyFromAwake()
    {
        TestGame.Start();
        Assert.True(MonoBehaviorSingleton<ServerConfig>.Instance.isResponse);
    }
}
