/*
 * Exercises the purchase path against the local game server and a plugin that records every call.
 * Tests drive AndroidIAP, the iOS and Android receipt verifiers, and callbacks delivered through
 * UnityPlayer.UnitySendMessage. They then check the recorded plugin calls, server requests, Adjust
 * and Facebook events and the coupon list. The server, plugin and singletons are static and
 * outlive a test, so the constructor empties every recorder first and Dispose restores the
 * server's receipt answer. Login and Wait fail the test when the engine stops running before the
 * awaited state appears.
 */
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
    static readonly GameServer server = TestGame.Server;
    /// <summary>
    /// Captured once, when the type is initialised, so Dispose can put back the server's default
    /// (unpaid) receipt answer after a test switches it to the paid one.
    /// </summary>
    static readonly string unpaid = server.ReceiptAnswer;
    readonly List<string> logs = new List<string>();
    readonly UnityPlugin plugin = UnityPlugin.instance();
    /// <summary>
    /// Read through the singleton on every access rather than stored, so each use sees the instance
    /// that currently exists.
    /// </summary>
    AndroidIAP iap => Singleton<AndroidIAP>.Instance;
    readonly RechargeCouponManager coupons = Singleton<RechargeCouponManager>.Instance;

    public PurchasesTests()
    {
        TestGame.Start();
        // The request list is cleared while holding a lock on the list itself, so every test
        // starts with no recorded requests.
        lock (server.Requests) server.Requests.Clear();
        // Touching the singleton creates AndroidIAP before the recorders below are cleared, so
        // anything it does while being created stays out of the assertions.
        _ = Singleton<AndroidIAP>.Instance;
        Engine.Logged += logs.Add;
        plugin.calls.Clear();
        Adjust.trackedEvents.Clear();
        FB.appEvents.Clear();
        coupons.UpdateCouponView = null;
        // Two coupons, templates 2 and 3, are seeded; Rewarded expects only template 2 to remain,
        // so a rewarded chips_420000 purchase must use up coupon 3.
        coupons.rechargeCouponData = new Model.RechargeCouponData { infos = { new Model.RechargeCouponInfo { couponTId = 2 }, new Model.RechargeCouponInfo { couponTId = 3 } } };
    }

    public void Dispose()
    {
        Engine.Logged -= logs.Add;
        server.ReceiptAnswer = unpaid;
    }

    public static uint Login()
    {
        // Resetting the id to 0 lets the wait below tell when the click has produced a fresh
        // login.
        Singleton<Player>.Instance.UserId = 0;
        Engine.Click("TuButton");
        Wait(() => Singleton<Player>.Instance.UserId != 0);
        return Singleton<Player>.Instance.UserId;
    }

    const string paid = "<root><returnNo>0</returnNo><data><orderid>9</orderid><duplicate>0</duplicate></data></root>";

    static void Wait(Func<bool> done)
    {
        // RunUntil reports false when the condition never became true, which turns a hang into a
        // failed assertion.
        Assert.True(Engine.RunUntil(done));
    }

    /// <summary>
    /// A reward counts only when the named popup is shown, exactly one Adjust event and one
    /// Facebook event were recorded, and coupon 3 is gone.
    /// </summary>
    void Rewarded(string shown)
    {
        Assert.NotNull(Engine.Find(shown));
        Assert.Equal("chips_420000", Adjust.trackedEvents.Single().callbackParameters["productId"]);
        Assert.Equal("fb_mobile_purchase", FB.appEvents.Single().Key);
        Assert.Equal(2u, coupons.rechargeCouponData.infos.Single().couponTId);
    }

    static void Send(string to, params string[] calls)
    {
        foreach (string call in calls)
        {
            // Each call is "Method argument", split on spaces: only the text before the second
            // space is sent, and "GetGcmId " sends an empty argument.
            UnityPlayer.UnitySendMessage(to, call.Split(' ')[0], call.Split(' ')[1]);
        }
        // One frame lets the receiving objects handle the queued messages before the caller
        // asserts.
        Engine.Frame();
    }

    [Fact]
    public void ServiceStartsOncePerAppStartWhileTheCountLasts()
    {
        // Worked count: the login start drops 3 to 2; the loop's first start drops it to 1 and the
        // second to 0. The third start stays at 0 and sends nothing, so the init sequence appears
        // exactly twice.
        PlayerPrefs.SetInt(AndroidIAP.androidInitService, 3);
        iap.isStartupIAPService = false;
        uint uid = Login();
        Assert.Equal(2, PlayerPrefs.GetInt(AndroidIAP.androidInitService));
        plugin.calls.Clear();
        for (int start = 0; start < 3; start++)
        {
            iap.isStartupIAPService = false;
            iap.StartupInitService();
            // The second call in the same start makes no plugin calls and does not change the
            // counter.
            iap.StartupInitService();
            Assert.Equal(Math.Max(1 - start, 0), PlayerPrefs.GetInt(AndroidIAP.androidInitService));
        }
        string[] init = { "setUid(" + uid + ")", "setGoldTag(hungary)", "setVersionTag(hungary)", "setGoogleKey(" + MonoBehaviorSingleton<Configs>.Instance.GetGoogleKey() + ")",
            "setPurchaseUrl(http://" + server.Domain + "/android/verify_receipt.php)", "initService()" };
        Assert.Equal(init.Concat(init), plugin.calls);
    }

    [Fact]
    public void BuyingAsksThePluginWhichAnswersUnpaid()
    {
        uint uid = Login();
        plugin.calls.Clear();
        iap.Purchase("chips_420000");
        iap.FortumoPurchase("service", "secret", "chips");
        Engine.Frame();
        // The Fortumo call's last argument gets the user id and an underscore as a prefix.
        Assert.Equal(new[] { "purchase(chips_420000)", "fortumoPurchase(service, secret, " + uid + "_chips)" }, plugin.calls);
        Assert.Equal("purchase_cancelled", FB.appEvents.Single().Key);
    }

    [Fact]
    public void PricesReachTheStoreUntilTheNextInit()
    {
        iap.InitService();
        // The first payload gives chips_80000 a price and leaves chips_420000 without one. The
        // unparseable second payload leaves the stored prices as they were.
        iap.OnQueryInventorySucceeded("[{\"productId\":\"chips_80000\",\"price\":\"€0.89\"},{\"productId\":\"chips_420000\"}]");
        iap.OnQueryInventorySucceeded("not json");
        Func<string, string> price = Singleton<StoreManager>.Instance.GetProductPriceDelegate;
        Assert.Equal("€0.89", price("chips_80000"));
        Assert.Null(price("chips_420000"));
        // Running InitService again empties the prices the store looks up.
        iap.InitService();
        Assert.Null(price("chips_80000"));
    }

    [Fact]
    public void AndroidReceiptsFinishAsTheServerAnswers()
    {
        plugin.Pay("chips_420000", "GPA.1");
        // With the default unpaid answer the plugin is told the store order id with a trailing 1.
        Wait(() => plugin.calls.Contains("VerifyReceiptFinish(GPA.1, 1)"));
        Assert.Equal(3, PlayerPrefs.GetInt(AndroidIAP.androidInitService));
        // The request sends the product and the order id prefixed with token_ as the purchase
        // token, together with the plugin's uid.
        Assert.Equal("/android/verify_receipt.php uid=" + plugin.uid + "&productId=chips_420000&purchaseToken=token_GPA.1", server.Requests.Single(r => r.Contains("GPA.1")));
        Assert.Contains(plugin.calls, c => c.StartsWith("logPurchaseData(GPA.1, returnNoIs1"));
        server.ReceiptAnswer = paid;
        plugin.Pay("chips_420000", "GPA.2");
        // With the paid answer, the server's order id 9 is passed back instead of the store order
        // id.
        Wait(() => plugin.calls.Contains("VerifyReceiptFinish(9, 0)"));
        Send("AndroidVerifyReceipt", "VerityHttpReceipt ");
        // An empty VerityHttpReceipt body is still logged, with an empty order id.
        Assert.Contains("logPurchaseData(, VerityHttpReceipt, VerityHttpReceipt content is null)", plugin.calls);
        Engine.Reset();
        // The login scene is rebuilt against port 1 on loopback, which gives no server. A receipt
        // must still end in a logPurchaseData entry for its order id.
        LoginScene.Build("127.0.0.1:1");
        Send("AndroidVerifyReceipt", "VerityHttpReceipt {\"orderid\":\"GPA.3\"}");
        Wait(() => plugin.calls.Any(c => c.StartsWith("logPurchaseData(GPA.3, ")));
    }

    [Fact]
    public void IOSReceiptsRewardOnlyTheCurrentPlayer()
    {
        // With no user id, the first receipt has to wait; it is sent only after login, carrying
        // the new uid.
        Singleton<Player>.Instance.UserId = 0;
        IOSVerifyReceipt verifier = Engine.Find("IOSVerifyReceipt").GetComponent<IOSVerifyReceipt>();
        verifier.WillVerifyReceipt(new VerifyReceiptData { receipt = "queued" });
        uint uid = Login();
        Wait(() => logs.Any(l => l.Contains(unpaid)));
        Assert.Contains("/ios/verify_receipt.php?receipt=queued&uid=" + uid + "&apnstype=ios", server.Requests);
        server.ReceiptAnswer = paid;
        // This receipt names uid + 1 as its owner. It is still verified (the wait below sees
        // receipt=other), but Rewarded demands exactly one event of each kind.
        verifier.WillVerifyReceipt(new VerifyReceiptData { receipt = "other", applicationUserName = new ApplicationUserName(uid + 1, Country.HUNGARY) });
        VerifyReceiptData data = new VerifyReceiptData { productId = "chips_420000", receipt = "paid" };
        verifier.WillVerifyReceipt(data);
        Wait(() => data.success && server.Requests.Any(r => r.Contains("receipt=other")));
        // An extra 0.3 s gives any late reward from the other player's receipt time to show up as
        // a second event.
        Engine.RunUntil(() => false, 0.3f);
        Rewarded("IAPSuccessBox");
    }

    [Fact]
    public void PluginCallbacksReachTheGame()
    {
        Singleton<PushManager>.Instance.FcmToken = null;
        AmfLog.log_abnormal_recharge = 0;
        MonoBehaviorSingleton<SwitchApp>.Instance.result = new SwitchAppConfigResult { lastRequestTime = ApplicationManager.GetTimeStamp() };
        // With log_abnormal_recharge at 0, the purchase data log writes no AmfLog line.
        // DisablePurchaseShowSwitchApp leads to an app_migration request.
        Send("PurchaseCallback", "PurchaseSuccess chips_420000", "UpdateFcmToken fcm", "GetGcmId ", "GetGcmMsg hi&x", "LogAndroidPurchaseData quiet", "DisablePurchaseShowSwitchApp ");
        Rewarded("NormalTipMessage");
        Assert.Equal("fcm", Singleton<PushManager>.Instance.FcmToken);
        // The GCM message is stored URL-escaped, so "hi&x" is kept with its ampersand encoded.
        Assert.Equal(WWW.EscapeURL("hi&x"), PlayerPrefs.GetString("Gcm"));
        Assert.DoesNotContain(logs, l => l.Contains("AmfLog"));
        Wait(() => server.Requests.Any(r => r.Contains("app_migration")));
        // Turning the flag on makes the same callback write an AmfLog line with the data.
        AmfLog.log_abnormal_recharge = 1;
        Send("PurchaseCallback", "LogAndroidPurchaseData abnormal");
        Assert.Contains(logs, l => l.Contains("AmfLog Purchase: abnormal"));
    }

    [Fact]
    public void DeviceHelpersGoThroughThePlugin()
    {
        Singleton<Player>.Instance.UserId = 0;
        plugin.grantedPermissions.Clear();
        string storage = PermissionsManager.EXTERNAL_STORAGE;
        Assert.True(PlatformUtility.GetSystemFreeDiskSpace() > 0);
        // The first check asks the plugin and then requests the permission. The second check
        // returns true without another plugin call, as the exact call list below shows.
        Assert.False(PermissionsManager.HasStoragePermission());
        Assert.True(PermissionsManager.HasStoragePermission());
        iap.GotoFbFansPage();
        // Opening the fans page is followed by a login, which this wait detects.
        Wait(() => Singleton<Player>.Instance.UserId != 0);
        Assert.Equal(new[] { "GetSDCardAvailableSize()", "IsPermissionGranter(" + storage + ")", "RequestPermission(" + storage + ")",
            "gotoFbFansPage(YOUR_FB_FANSPAGE_ID_HUNGARY)" }, plugin.calls);
    }
}
