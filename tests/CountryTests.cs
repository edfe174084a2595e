using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountryTests
{
    private static ServerRouteManager Route
    {
        get { return MonoBehaviorSingleton<ServerRouteManager>.Instance; }
    }

    private static IOSAcountsManager Accounts
    {
        get { return MonoBehaviorSingleton<IOSAcountsManager>.Instance; }
    }

    private static FBAcountsCheckResult CheckResult(params string[] appIds)
    {
        FBAcountsCheckResult result = new FBAcountsCheckResult();
        foreach (string id in appIds)
        {
            result.data.apps.Add(new FBOtherAppAccountData { fb_app_id = id });
        }
        return result;
    }

    [Fact]
    public void VersionsAndDomains()
    {
        TestGame.Start();

        Assert.Equal(Country.HUNGARY, CountryVersionUtility.GetCountry());
        CountryVersionUtility.SaveLocalCountry(Country.Unknown);
        Assert.False(PlayerPrefs.HasKey(CountryVersionUtility.key));
        CountryVersionUtility.SaveLocalCountry(Country.BRAZIL);
        Assert.Equal("BRAZIL", PlayerPrefs.GetString(CountryVersionUtility.key));
        CountryVersionUtility.ClearLocalCountry();
        Assert.False(PlayerPrefs.HasKey(CountryVersionUtility.key));

        Assert.True(CountryVersionUtility.CountryVersionIsActive(Country.BRAZIL));
        Assert.False(CountryVersionUtility.CountryVersionIsActive(Country.RUSSIAN));
        Assert.False(CountryVersionUtility.CountryVersionIsActive(Country.Unknown));

        DomainConfig config = new GameObject("Domains").AddComponent<DomainConfig>();
        config.belgaDomain = "belgium.test";
        config.usaDomain = "usa.test";
        Assert.Equal("belgium.test", config.GetDomain(Country.BELGIUM));
        Assert.Equal("usa.test", config.GetDomain(Country.WORLD));
    }

    [Fact]
    public void StartRoutesToTheCountryServer()
    {
        TestGame.Start();
        string web = "http://" + TestGame.Server.Domain;

        Assert.Equal(Country.HUNGARY, Route.country);
        Assert.Equal(Country.HUNGARY, Route.originalCountry);
        Assert.Equal(TestGame.Server.Domain, Singleton<DomainDefault>.Instance.domain);
        Assert.Equal(web + "/amf/gateway.php", ServerAddressManager.GetAmfUrl());
        Assert.Equal(web + "/android/verify_receipt.php", ServerAddressManager.IAPReceiptUrl());

        TestGame.Server.Country = "BRAZIL";
        Route.StartCoroutine(Route.CheckNewPlayerIP());
        bool asked = Engine.RunUntil(() => Route.ipCountry == Country.BRAZIL);
        TestGame.Server.Country = "HUNGARY";
        Assert.True(asked);
    }

    [Fact]
    public void RoutingRules()
    {
        TestGame.Start();
        Engine.FindAll<DomainConfig>()[0].brazilDomain = "brazil.test";
        VerifyReceiptData data = new VerifyReceiptData { applicationUserName = new ApplicationUserName(1, Country.BRAZIL) };
        Assert.Equal("http://brazil.test/ios/verify_receipt.php", ServerAddressManager.IAPReceiptUrl(data));

        TestGame.Server.Country = "ATLANTIS";
        Route.ipCountry = Country.USA;
        Route.StartCoroutine(Route.CheckNewPlayerIP());
        bool asked = Engine.RunUntil(() => Route.ipCountry == Country.Unknown);
        TestGame.Server.Country = "HUNGARY";
        Assert.True(asked);

        List<string> logs = new List<string>();
        Engine.Logged += logs.Add;
        Engine.Reset();
        new GameObject("ServerRouteManager").AddComponent<ServerRouteManager>();
        Engine.Frame();
        Engine.Logged -= logs.Add;
        Assert.Contains(logs, l => l.Contains("domainconfig is null"));
    }

    [Fact]
    public void SelectCountrySwitchesServer()
    {
        TestGame.Start();
        Engine.FindAll<DomainConfig>()[0].brazilDomain = "brazil.test";
        GameObject panel = new GameObject("SelectLanguage");
        GameObject button = new GameObject("Button");
        button.transform.SetParent(panel.transform, false);
        SelectLanguage select = panel.AddComponent<SelectLanguage>();
        List<string> logs = new List<string>();
        Engine.Logged += logs.Add;
        select.SelectCountry("BRAZIL");
        Engine.Logged -= logs.Add;

        Assert.Equal(Country.BRAZIL, Route.country);
        Assert.Equal((int)Country.BRAZIL, PlayerPrefs.GetInt("CountrySelect", 0));
        Assert.Equal("YOUR_FB_FANSPAGE_ID_BRAZIL", MonoBehaviorSingleton<Configs>.Instance.CurrentData.fanspageID);
        Assert.Equal("http://brazil.test/amf/gateway.php", MonoBehaviorSingleton<AMFManager>.Instance.ac.Gateway);
        Assert.Contains(logs, l => l.Contains("ThaiTextFont ServerChanged"));
        Assert.Contains(logs, l => l.Contains("VersionController ChangeServer"));
        Assert.Contains(logs, l => l.Contains("RoomEventSystem.ChangeServer"));
        Assert.Equal("BRAZIL", PlayerPrefs.GetString(CountryVersionUtility.key));
        Assert.False(button.activeSelf);

        Application.platform = RuntimePlatform.IPhonePlayer;
        button.SetActive(true);
        select.SelectCountry("THAI");
        Assert.Equal(Country.THAI, Route.country);
        Assert.Equal("YOUR_FB_FANSPAGE_ID_THAI", MonoBehaviorSingleton<Configs>.Instance.CurrentData.fanspageID);
        Assert.Equal(Country.THAI, Accounts.accountsData.confirmedCountry);
        Assert.Equal((int)Country.BRAZIL, PlayerPrefs.GetInt("CountrySelect", 0));
        Assert.False(button.activeSelf);

        Assert.Throws<ArgumentException>(() => select.SelectCountry("ATLANTIS"));
    }

    [Fact]
    public void FacebookAccountsMerge()
    {
        TestGame.Start();
        FBPlayers players = new FBPlayers();

        players.RecvFBAcountsCheckResult("fb1", CheckResult("YOUR_FB_APP_ID_HUNGARY", "UNKNOWN_APP", "YOUR_FB_APP_ID_WORLD"));
        players.RecvFBAcountsCheckResult("fb1", CheckResult("YOUR_FB_APP_ID_HUNGARY"));
        FBPlayer player = Assert.Single(players.fbPlayers);
        Assert.True(player.isChecked);
        FBItem item = Assert.Single(player.fbIDs);
        Assert.Equal(Country.HUNGARY, item.country);

        Route.ipCountry = Country.BRAZIL;
        players.RecvFBAcountsCheckResult("fb2", CheckResult("YOUR_FB_APP_ID_WORLD"));
        Assert.Equal(Country.BRAZIL, players.Find("fb2").fbIDs[0].country);
        Accounts.accountsData.confirmedCountry = Country.THAI;
        players.RecvFBAcountsCheckResult("fb3", CheckResult("YOUR_FB_APP_ID_WORLD"));
        Assert.Equal(Country.THAI, players.Find("fb3").fbIDs[0].country);

        FBItem empty = new FBItem("");
        Assert.Null(empty.fbAppId);
        Assert.Equal(Country.Unknown, empty.country);
    }

    private static List<IOSSelectVersionLoginCell> OpenSelectVersion()
    {
        IOSSelectVersionLoginView.ShowIOSSelectVersionLogin();
        Engine.Frame();
        Engine.Frame();
        return Engine.FindAll<IOSSelectVersionLoginCell>();
    }

    private static string Name(IOSSelectVersionLoginCell cell)
    {
        return cell.transform.FindChild("AppName").GetComponent<Text>().text;
    }

    private static string Sprite(IOSSelectVersionLoginCell cell)
    {
        return cell.transform.FindChild("SelectImage").GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void SelectVersionPopupChoosesAnAccount()
    {
        TestGame.Start();
        UUIDItem hungary = new UUIDItem { bundleId = "TEAMID0000.com.evrebex.texaspoker.hungary", uuid = "u1" };
        UUIDItem brazil = new UUIDItem { bundleId = "TEAMID0000.com.evrebex.texaspokerHD.brazil", uuid = "u2" };
        Accounts.accountsData.tPlayer.uuidItems.AddRange(new[] { hungary, brazil });
        Accounts.accountsData.tPlayer.lastLoginItem = hungary;

        List<IOSSelectVersionLoginCell> cells = OpenSelectVersion();
        Assert.Equal(new[] { "Texas Poker Hungary", "Texas Poker Brazil HD" }, cells.Select(Name));
        Assert.Equal(new[] { "select", "noselect" }, cells.Select(Sprite));
        cells[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "noselect", "select" }, cells.Select(Sprite));
        Assert.True(Engine.Click("OkButton"));
        Engine.Frame();

        Assert.Same(brazil, Accounts.accountsData.tPlayer.lastLoginItem);
        Assert.Null(Engine.Find("IOSSelectVersionLogin(Clone)"));
    }

    [Fact]
    public void SelectVersionPopupRules()
    {
        TestGame.Start();
        Singleton<Player>.Instance.FacebookId = "fb1";
        FBPlayer player = new FBPlayer("fb1");
        player.fbIDs.Add(new FBItem("YOUR_FB_APP_ID_HUNGARY"));
        player.fbIDs.Add(new FBItem("YOUR_FB_APP_ID_BRAZIL"));
        Accounts.accountsData.fbPlayers.fbPlayers.Add(player);
        Accounts.isNeedPopupSelectVersionView_FB = true;

        List<IOSSelectVersionLoginCell> cells = OpenSelectVersion();
        Assert.Equal(new[] { "Texas Poker Hungary", "Texas Poker Brazil" }, cells.Select(Name));
        Engine.Click("OkButton");
        Assert.NotNull(Engine.Find("IOSSelectVersionLogin(Clone)"));
        cells[1].SelectVersion();
        Engine.Click("OkButton");
        Engine.Frame();
        Assert.Equal(Country.BRAZIL, player.lastFBLoginData.country);
        Assert.Equal(Country.BRAZIL, Accounts.accountsData.confirmedCountry);
        Assert.False(Accounts.isNeedPopupSelectVersionView_FB);

        bool ran = false;
        MonoBehaviorSingleton<TaskManager>.Instance.AddTask(new CallbackTask(() => ran = true, 0, TaskName.Socket_Disconnect));
        OpenSelectVersion();
        Assert.True(MonoBehaviorSingleton<PopupsManager>.Instance.Remove());
        Engine.Frame();
        MonoBehaviorSingleton<TaskManager>.Instance.TaskCompleted(TaskName.Socket_Disconnect);
        Assert.False(ran);
    }

    [Fact]
    public void DeeplinkAndDevToken()
    {
        TestGame.Start();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(Singleton<IOSUtility>.Instance.DeeplinkUUID("evrebex://uuid-YOUR_APPLE_APP_ID"));
        Assert.False(Singleton<IOSUtility>.Instance.DeeplinkUUID("evrebex://uuid-OTHER"));
        Assert.False(Singleton<IOSUtility>.Instance.DeeplinkUUID(null));

        PlayerPrefs.SetString("RemoteNotificationToken", "a b&c");
        Assert.Equal("a+b%26c", Notifications_IOS.GetDevToken());
    }
}
