/*
 * Exercises the country-version logic on a started test game, each test first calling
 * TestGame.Start: saving and clearing the stored country, mapping countries to configured domains,
 * routing the AMF and receipt URLs to the test server's domain, and switching country through the
 * selection panel. Facebook account check results are built with CheckResult and folded into
 * FBPlayers to show which country each account lands on. The iOS version-selection popup is opened
 * with OpenSelectVersion and read back with Rows, covering both the device-UUID and the Facebook
 * login paths. Two tests set Application.platform to the iPhone player before calling the code
 * under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CountryTests
{
    /// <summary>
    /// Expression-bodied, so each use reads the singleton anew and sees the instance that exists
    /// after the current test's TestGame.Start.
    /// </summary>
    private static ServerRouteManager Route => MonoBehaviorSingleton<ServerRouteManager>.Instance;
    private static IOSAcountsManager Accounts => MonoBehaviorSingleton<IOSAcountsManager>.Instance;

    [Fact]
    public void VersionsAndDomains()
    {
        TestGame.Start();
        CountryVersionUtility.SaveLocalCountry(Country.BRAZIL);
        // The second save passes Unknown; the assertion below shows it does not overwrite the
        // BRAZIL stored by the first.
        CountryVersionUtility.SaveLocalCountry(Country.Unknown);
        Assert.Equal("BRAZIL", PlayerPrefs.GetString(CountryVersionUtility.key));
        CountryVersionUtility.ClearLocalCountry();
        Assert.False(PlayerPrefs.HasKey(CountryVersionUtility.key));
        Assert.True(CountryVersionUtility.CountryVersionIsActive(Country.BRAZIL));
        Assert.False(CountryVersionUtility.CountryVersionIsActive(Country.RUSSIAN));

        DomainConfig config = Engine.FindAll<DomainConfig>()[0];
        // Only the two fields read by GetDomain below are set: BELGIUM resolves through
        // belgaDomain and WORLD through usaDomain.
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
        Assert.Equal(web + "/amf/gateway.php", ServerAddressManager.GetAmfUrl());
        Assert.Equal(web + "/android/verify_receipt.php", ServerAddressManager.IAPReceiptUrl());
        // The server is made to report BRAZIL so the IP check coroutine has a new country to pick
        // up; RunUntil returns whether ipCountry reached it.
        TestGame.Server.Country = "BRAZIL";
        Route.StartCoroutine(Route.CheckNewPlayerIP());
        bool asked = Engine.RunUntil(() => Route.ipCountry == Country.BRAZIL);
        // Reset before the assertion so that, even when it fails, the shared server answers
        // HUNGARY again for later tests.
        TestGame.Server.Country = "HUNGARY";
        Assert.True(asked);
    }

    [Fact]
    public void SelectCountrySwitchesServer()
    {
        TestGame.Start();
        Engine.FindAll<DomainConfig>()[0].brazilDomain = "brazil.test";
        // The panel gets a child GameObject named Button; after SelectCountry that child is
        // expected to be hidden.
        GameObject panel = new GameObject("SelectLanguage");
        GameObject button = new GameObject("Button");
        button.transform.SetParent(panel.transform, false);
        SelectLanguage select = panel.AddComponent<SelectLanguage>();
        // One call is checked to update the route, the CountrySelect int pref, the Facebook fan
        // page id in Configs, the AMF gateway built from brazilDomain and the saved local country.
        select.SelectCountry("BRAZIL");
        Assert.Equal(Country.BRAZIL, Route.country);
        Assert.Equal((int)Country.BRAZIL, PlayerPrefs.GetInt("CountrySelect", 0));
        Assert.Equal("YOUR_FB_FANSPAGE_ID_BRAZIL", MonoBehaviorSingleton<Configs>.Instance.CurrentData.fanspageID);
        Assert.Equal("http://brazil.test/amf/gateway.php", MonoBehaviorSingleton<AMFManager>.Instance.ac.Gateway);
        Assert.Equal("BRAZIL", PlayerPrefs.GetString(CountryVersionUtility.key));
        Assert.False(button.activeSelf);

        // On the iPhone player the choice is also recorded as the accounts' confirmed country; a
        // name that is not a Country value throws ArgumentException.
        Application.platform = RuntimePlatform.IPhonePlayer;
        select.SelectCountry("THAI");
        Assert.Equal(Country.THAI, Accounts.accountsData.confirmedCountry);
        Assert.Throws<ArgumentException>(() => select.SelectCountry("ATLANTIS"));
    }

    /// <summary>
    /// Builds a check result with one app per country name, its id formed as YOUR_FB_APP_ID_ plus
    /// the name; CheckResult("HUNGARY") gives one app with id YOUR_FB_APP_ID_HUNGARY.
    /// </summary>
    private static FBAcountsCheckResult CheckResult(params string[] countries)
    {
        FBAcountsCheckResult result = new FBAcountsCheckResult();
        result.data.apps.AddRange(countries.Select(c => new FBOtherAppAccountData { fb_app_id = "YOUR_FB_APP_ID_" + c }));
        return result;
    }

    [Fact]
    public void FacebookAccountsMerge()
    {
        TestGame.Start();
        FBPlayers players = new FBPlayers();
        // Two results for fb1, the second repeating HUNGARY, must fold into one player with a
        // single HUNGARY id; the NONE and WORLD apps add no entry of their own.
        players.RecvFBAcountsCheckResult("fb1", CheckResult("HUNGARY", "NONE", "WORLD"));
        players.RecvFBAcountsCheckResult("fb1", CheckResult("HUNGARY"));
        FBPlayer player = Assert.Single(players.fbPlayers);
        Assert.Equal(Country.HUNGARY, Assert.Single(player.fbIDs).country);

        // An account with only the WORLD app takes its country from elsewhere: fb2 gets the IP
        // country BRAZIL, while fb3, checked after confirmed country THAI is set and with
        // ipCountry still BRAZIL, gets THAI.
        Route.ipCountry = Country.BRAZIL;
        players.RecvFBAcountsCheckResult("fb2", CheckResult("WORLD"));
        Assert.Equal(Country.BRAZIL, players.Find("fb2").fbIDs[0].country);
        Accounts.accountsData.confirmedCountry = Country.THAI;
        players.RecvFBAcountsCheckResult("fb3", CheckResult("WORLD"));
        Assert.Equal(Country.THAI, players.Find("fb3").fbIDs[0].country);
    }

    private static List<IOSSelectVersionLoginCell> OpenSelectVersion()
    {
        // Two frames are run before the search, so cells created during those frames are included
        // in the returned list.
        IOSSelectVersionLoginView.ShowIOSSelectVersionLogin();
        Engine.Frame();
        Engine.Frame();
        return Engine.FindAll<IOSSelectVersionLoginCell>();
    }

    private static IEnumerable<string> Rows(List<IOSSelectVersionLoginCell> cells)
    {
        // Each cell becomes "app name:sprite name", e.g. "Texas Poker Hungary:select" for the
        // highlighted row.
        return cells.Select(c => c.transform.FindChild("AppName").GetComponent<Text>().text + ":"
            + c.transform.FindChild("SelectImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SelectVersionPopupChoosesAnAccount()
    {
        TestGame.Start();
        // The Hungary bundle id carries a team prefix and the Brazil one the texaspokerHD name;
        // the rows below show both still map to their apps, the second as Brazil HD.
        UUIDItem hungary = new UUIDItem { bundleId = "TEAMID0000.com.evrebex.texaspoker.hungary", uuid = "u1" };
        UUIDItem brazil = new UUIDItem { bundleId = "com.evrebex.texaspokerHD.brazil", uuid = "u2" };
        Accounts.accountsData.tPlayer.uuidItems.AddRange(new[] { hungary, brazil });
        Accounts.accountsData.tPlayer.lastLoginItem = hungary;
        // The last-login item starts selected; invoking the second cell's onClick moves the
        // selection, and OK plus one frame stores it and closes the popup.
        List<IOSSelectVersionLoginCell> cells = OpenSelectVersion();
        Assert.Equal(new[] { "Texas Poker Hungary:select", "Texas Poker Brazil HD:noselect" }, Rows(cells));
        cells[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "Texas Poker Hungary:noselect", "Texas Poker Brazil HD:select" }, Rows(cells));
        Engine.Click("OkButton");
        Engine.Frame();
        Assert.Same(brazil, Accounts.accountsData.tPlayer.lastLoginItem);
        Assert.Null(Engine.Find("IOSSelectVersionLogin(Clone)"));

        Singleton<Player>.Instance.FacebookId = "fb1";
        FBPlayer player = new FBPlayer("fb1");
        player.AddCheckResult(CheckResult("HUNGARY", "BRAZIL"));
        Accounts.accountsData.fbPlayers.fbPlayers.Add(player);
        // With the Facebook flag set, the rows come from the player's check result and start with
        // nothing selected, so OK alone keeps the popup open until a cell is chosen.
        Accounts.isNeedPopupSelectVersionView_FB = true;
        cells = OpenSelectVersion();
        Assert.Equal(new[] { "Texas Poker Hungary:noselect", "Texas Poker Brazil:noselect" }, Rows(cells));
        Engine.Click("OkButton");
        Assert.NotNull(Engine.Find("IOSSelectVersionLogin(Clone)"));
        cells[1].SelectVersion();
        Engine.Click("OkButton");
        Engine.Frame();
        Assert.Equal(Country.BRAZIL, player.lastFBLoginData.country);

        // A callback queued behind Socket_Disconnect is expected not to run once the popup has
        // been removed through PopupsManager and the task is then completed.
        bool ran = false;
        TaskManager tasks = MonoBehaviorSingleton<TaskManager>.Instance;
        tasks.AddTask(new CallbackTask(() => ran = true, 0, TaskName.Socket_Disconnect));
        OpenSelectVersion();
        Assert.True(MonoBehaviorSingleton<PopupsManager>.Instance.Remove());
        Engine.Frame();
        tasks.TaskCompleted(TaskName.Socket_Disconnect);
        Assert.False(ran);
    }

    [Fact]
    public void DeeplinkAndDevToken()
    {
        TestGame.Start();
        Application.platform = RuntimePlatform.IPhonePlayer;
        IOSUtility ios = Singleton<IOSUtility>.Instance;
        // Only a uuid- link carrying the configured app id is accepted; another id and null both
        // give false.
        Assert.True(ios.DeeplinkUUID("evrebex://uuid-YOUR_APPLE_APP_ID"));
        Assert.False(ios.DeeplinkUUID("evrebex://uuid-OTHER"));
        Assert.False(ios.DeeplinkUUID(null));
        PlayerPrefs.SetString("RemoteNotificationToken", "a b&c");
        // The stored token comes back URL-encoded: the space becomes + and & becomes %26.
        Assert.Equal("a+b%26c", Notifications_IOS.GetDevToken());
    }
}
