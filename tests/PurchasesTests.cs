using System;
using System.Collections.Generic;
using System.Linq;
using com.adjust.sdk;
using com.evrebex.texaspoker.purchase;
using com.unity3d.player;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class PurchasesTests : IDisposable
{
    static readonly string unpaid = TestGame.Server.ReceiptAnswer;
    readonly List<string> logs = new List<string>();
    readonly UnityPlugin plugin = UnityPlugin.instance();
    readonly AndroidIAP iap;

    public PurchasesTests()
    {
        TestGame.Start();
        iap = Singleton<AndroidIAP>.Instance;
        Engine.Logged += logs.Add;
        plugin.calls.Clear();
        Adjust.trackedEvents.Clear();
        FB.appEvents.Clear();
        Singleton<RechargeCouponManager>.Instance.rechargeCouponData = null;
        Singleton<RechargeCouponManager>.Instance.UpdateCouponView = null;
    }

    public void Dispose()
    {
        Engine.Logged -= logs.Add;
        TestGame.Server.ReceiptAnswer = unpaid;
    }

    public static uint Login()
    {
        Singleton<Player>.Instance.UserId = 0;
        Engine.Click("TuButton");
        Assert.True(Engine.RunUntil(() => Singleton<Player>.Instance.UserId != 0));
        return Singleton<Player>.Instance.UserId;
    }

    static string Paid(string orderid)
    {
        return "<root><returnNo>0</returnNo><returnMsg>ok</returnMsg><data><gamemoney>420000</gamemoney><orderid>" + orderid + "</orderid><duplicate>0</duplicate></data></root>";
    }

    [Fact]
    public void ServiceStartHandsThePluginItsSettingsOncePerAppStartWhileTheCountLasts()
    {
        uint uid = Login();
        PlayerPrefs.SetInt(AndroidIAP.androidInitService, 2);
        plugin.calls.Clear();
        for (int start = 0; start < 3; start++)
        {
            iap.isStartupIAPService = false;
            iap.StartupInitService();
            iap.StartupInitService();
            Assert.Equal(Math.Max(1 - start, 0), PlayerPrefs.GetInt(AndroidIAP.androidInitService, 0));
        }

        Assert.Equal(new[] { "setUid(" + uid + ")", "setGoldTag(hungary)", "setVersionTag(hungary)", "setGoogleKey(" + MonoBehaviorSingleton<Configs>.Instance.GetGoogleKey() + ")",
            "setPurchaseUrl(http://" + TestGame.Server.Domain + "/android/verify_receipt.php)", "initService()" }, plugin.calls.Take(6));
        Assert.Equal(12, plugin.calls.Count);
    }

    [Fact]
    public void BuyingAsksThePluginWhichAnswersUnpaid()
    {
        uint uid = Login();
        plugin.calls.Clear();

        iap.Purchase("chips_420000");
        iap.ConsumeSku("chips_420000");
        iap.PaypalPurchase("coins_27", "4.99", "USD");
        iap.FortumoPurchase("service", "secret", "chips");
        Engine.Frame();

        Assert.Equal(new[] { "purchase(chips_420000)", "consumeServer(chips_420000)", "paypalPurchase(coins_27, 4.99, USD)",
            "fortumoPurchase(service, secret, " + uid + "_chips)" }, plugin.calls);
        Assert.Equal(new[] { "purchase_cancelled chips_420000", "purchase_cancelled coins_27" }, FB.appEvents.Select(e => e.Key + " " + e.Value["fb_content_id"]));
        Assert.Empty(Adjust.trackedEvents);
        Assert.Null(Engine.Find("NormalTipMessage"));
    }

    [Fact]
    public void InventoryPricesReachTheStoreAndAreDroppedByTheNextInit()
    {
        Login();
        iap.InitService();

        iap.OnQueryInventorySucceeded("[{\"productId\":\"chips_80000\",\"price\":\"€0.89\"},{\"productId\":\"chips_420000\"},{\"price\":\"€9\"}]");
        iap.OnQueryInventorySucceeded("not json");
        Func<string, string> price = Singleton<StoreManager>.Instance.GetProductPriceDelegate;

        Assert.Equal("€0.89", price("chips_80000"));
        Assert.Null(price("chips_420000"));
        iap.InitService();
        Assert.Null(price("chips_80000"));
    }

    [Fact]
    public void AndroidReceiptsArePostedAndFinishedAsTheServerAnswers()
    {
        uint uid = Login();
        iap.InitService();

        plugin.Pay("chips_420000", "GPA.1");
        Assert.True(Engine.RunUntil(() => plugin.calls.Contains("VerifyReceiptFinish(GPA.1, 1)")));
        Assert.Equal(3, PlayerPrefs.GetInt(AndroidIAP.androidInitService, 0));
        Assert.Equal("/android/verify_receipt.php uid=" + uid + "&productId=chips_420000&purchaseToken=token_GPA.1", TestGame.Server.Requests.Single(r => r.Contains("GPA.1")));
        Assert.Contains(plugin.calls, c => c.StartsWith("logPurchaseData(GPA.1, returnNoIs1, <root>"));

        TestGame.Server.ReceiptAnswer = Paid("GPA.2.server");
        plugin.Pay("chips_420000", "GPA.2");
        Assert.True(Engine.RunUntil(() => plugin.calls.Contains("VerifyReceiptFinish(GPA.2.server, 0)")));
        Assert.DoesNotContain(plugin.calls, c => c.StartsWith("logPurchaseData(GPA.2"));

        UnityPlayer.UnitySendMessage("AndroidVerifyReceipt", "VerityHttpReceipt", "");
        Engine.Frame();
        Assert.Contains("logPurchaseData(, VerityHttpReceipt, VerityHttpReceipt content is null)", plugin.calls);

        Engine.Reset();
        LoginScene.Build("127.0.0.1:1");
        UnityPlayer.UnitySendMessage("AndroidVerifyReceipt", "VerityHttpReceipt", "{\"orderid\":\"GPA.3\"}");
        Assert.True(Engine.RunUntil(() => plugin.calls.Any(c => c.StartsWith("logPurchaseData(GPA.3, "))));
        Assert.DoesNotContain(plugin.calls, c => c.StartsWith("VerifyReceiptFinish(GPA.3"));
    }

    [Fact]
    public void IOSReceiptsWaitForTheUidAndOnlySuccessRewardsTheCurrentPlayer()
    {
        Singleton<Player>.Instance.UserId = 0;
        IOSVerifyReceipt verifier = Engine.Find("IOSVerifyReceipt").GetComponent<IOSVerifyReceipt>();
        string receipt = Guid.NewGuid().ToString("N");
        verifier.WillVerifyReceipt(new VerifyReceiptData { productId = "chips_420000", receipt = receipt });
        Engine.Advance(0.2f);
        Assert.DoesNotContain(TestGame.Server.Requests, r => r.Contains(receipt));

        uint uid = Login();
        Assert.True(Engine.RunUntil(() => TestGame.Server.Requests.Contains("/ios/verify_receipt.php?receipt=" + receipt + "&uid=" + uid + "&apnstype=ios")));
        Assert.True(Engine.RunUntil(() => logs.Any(l => l.Contains("VerifyReceiptParseXml result:" + unpaid))));
        TestGame.Server.ReceiptAnswer = Paid("1");
        VerifyReceiptData other = new VerifyReceiptData { productId = "chips_420000", receipt = "other", applicationUserName = new ApplicationUserName(uid + 1, Country.HUNGARY) };
        verifier.WillVerifyReceipt(other);
        Assert.True(Engine.RunUntil(() => TestGame.Server.Requests.Any(r => r.Contains("receipt=other&uid=" + (uid + 1)))));
        Engine.Advance(0.2f);
        Assert.False(other.success);
        Assert.Null(Engine.Find("IAPSuccessBox"));
        Assert.Empty(Adjust.trackedEvents);

        Singleton<RechargeCouponManager>.Instance.rechargeCouponData = new Model.RechargeCouponData { infos = { new Model.RechargeCouponInfo { couponTId = 3 } } };
        VerifyReceiptData paid = new VerifyReceiptData { productId = "chips_420000", receipt = "paid" };
        verifier.WillVerifyReceipt(paid);
        Assert.True(Engine.RunUntil(() => Engine.Find("IAPSuccessBox") != null));
        Assert.True(paid.success);
        Assert.Equal("chips_420000", Adjust.trackedEvents.Single().callbackParameters["productId"]);
        Assert.Equal("fb_mobile_purchase", FB.appEvents.Single().Key);
        Assert.Empty(Singleton<RechargeCouponManager>.Instance.rechargeCouponData.infos);
    }

    [Fact]
    public void PluginCallbacksReachTheGame()
    {
        RechargeCouponManager coupons = Singleton<RechargeCouponManager>.Instance;
        coupons.rechargeCouponData = new Model.RechargeCouponData();
        coupons.rechargeCouponData.infos.AddRange(new uint[] { 2, 3, 3, 4 }.Select(id => new Model.RechargeCouponInfo { couponTId = id }));
        int views = 0;
        coupons.UpdateCouponView = () => views++;
        Singleton<PushManager>.Instance.FcmToken = "kept";
        AmfLog.log_abnormal_recharge = 0;
        MonoBehaviorSingleton<SwitchApp>.Instance.result = new SwitchAppConfigResult { lastRequestTime = ApplicationManager.GetTimeStamp() };
        Func<int> migrations = () => TestGame.Server.Requests.Count(r => r.StartsWith("/android/app_migration.php"));
        int before = migrations();

        foreach (string call in new[] { "PurchaseSuccess chips_420000", "PurchaseSuccess coins_27", "GetGcmId ", "GetGcmMsg hi&x",
            "GetApplnkData link", "LogAndroidPurchaseData quiet", "DisablePurchaseShowSwitchApp " })
        {
            UnityPlayer.UnitySendMessage("PurchaseCallback", call.Split(' ')[0], call.Split(' ')[1]);
        }
        Engine.Frame();

        Assert.Equal(LocalizeString.LocalizeStringKey("buy_success"), Engine.Find("NormalTipMessage").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new[] { "chips_420000", "coins_27" }, Adjust.trackedEvents.Select(e => e.callbackParameters["productId"]));
        Assert.Equal(new[] { "fb_mobile_purchase", "fb_mobile_purchase" }, FB.appEvents.Select(e => e.Key));
        Assert.Equal(new uint[] { 2, 3, 4 }, coupons.rechargeCouponData.infos.Select(i => i.couponTId));
        Assert.Equal(1, views);
        Assert.Equal("kept", Singleton<PushManager>.Instance.FcmToken);
        Assert.Equal(WWW.EscapeURL("hi&x"), PlayerPrefs.GetString("Gcm"));
        Assert.Equal("link", PlayerPrefs.GetString("Applink"));
        Assert.DoesNotContain(logs, l => l.Contains("AmfLog"));
        Assert.True(Engine.RunUntil(() => migrations() > before));

        AmfLog.log_abnormal_recharge = 1;
        UnityPlayer.UnitySendMessage("PurchaseCallback", "LogAndroidPurchaseData", "abnormal");
        UnityPlayer.UnitySendMessage("PurchaseCallback", "UpdateFcmToken", "fcm");
        Engine.Frame();
        AmfLog.log_abnormal_recharge = 0;
        Assert.Contains(logs, l => l.Contains("AmfLog Purchase: abnormal"));
        Assert.Equal("fcm", Singleton<PushManager>.Instance.FcmToken);
        UnityPlayer.UnitySendMessage("PurchaseCallback", "GetGcmId", "gcm");
        Engine.Frame();
        Assert.Equal("gcm", Singleton<PushManager>.Instance.FcmToken);
    }

    [Fact]
    public void DeviceHelpersGoThroughThePlugin()
    {
        Singleton<Player>.Instance.UserId = 0;
        plugin.grantedPermissions.Clear();
        plugin.installedApps.Add("app");
        plugin.gcmMsg = "msg";
        plugin.applinkData = "applink";
        plugin.calls.Clear();
        string storage = PermissionsManager.EXTERNAL_STORAGE;

        Assert.True(PlatformUtility.GetSystemFreeDiskSpace() > 0);
        Assert.False(PermissionsManager.HasStoragePermission());
        Assert.True(iap.IsPermissionGranter(storage));
        Assert.True(iap.IsInstalledApk("app"));
        Assert.False(iap.IsInstalledApk("none"));
        iap.StartApp("app");
        iap.OpenMarket("market");
        iap.GotoAppDetailsSetting();
        iap.CopyToClipboard("code");
        iap.ShowDatePicker("Birthday", "2000", "1", "2");
        iap.SendEmail("a@b.c", "title", "text");
        iap.SendNotifaction("60", "back");
        iap.GotoFbFansPage();
        iap.GetMemoryInfo();
        iap.GetApplinkData();
        iap.GetGcmMsg();
        iap.UnbindService();
        iap.FinishUnityActivity();
        Assert.True(Engine.RunUntil(() => Singleton<Player>.Instance.UserId != 0 && PlayerPrefs.GetString("Applink") == "applink"));

        Assert.Equal(new[] { "GetSDCardAvailableSize()", "IsPermissionGranter(" + storage + ")", "RequestPermission(" + storage + ")",
            "IsPermissionGranter(" + storage + ")", "IsInstalledApk(app)", "IsInstalledApk(none)", "StartApp(app)", "OpenMarket(market)",
            "GotoAppDetailsSetting()", "CopyToClipboard(code)", "ShowDatePicker(Birthday, 2000, 1, 2)", "sendEmail(a@b.c, title, text)",
            "sendNotifaction(60, back)", "gotoFbFansPage(YOUR_FB_FANSPAGE_ID_HUNGARY)", "getMemoryInfo()", "getApplinkData()", "getGcmMsg()",
            "unbindService()", "FinishUnityActivity()" }, plugin.calls);
        Assert.Equal("msg", PlayerPrefs.GetString("Gcm"));
        Assert.Contains(logs, l => l.Contains("OnGranter" + storage));
    }
}
