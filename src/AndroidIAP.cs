/*
 * Wraps a Java-side plugin object so C# code can drive store purchases, store service setup, local
 * notifications, email, permissions, the clipboard and app launching on Android. The constructor
 * fetches the plugin's singleton once. Most wrappers check that handle and do nothing when it is
 * null; the value-returning ones then fall back to fixed defaults. InitService must run before
 * inventory prices arrive, because it pushes user and config values to the plugin and creates the
 * product list that OnQueryInventorySucceeded fills and GetProductPrice searches. A PlayerPrefs
 * counter, set during receipt verification, makes StartupInitService re-run InitService on later
 * launches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using com.ralroria.socialpoker;

public class AndroidIAP : Singleton<AndroidIAP>
{
    /// <summary>
    /// PlayerPrefs key holding how many more startups should re-run InitService;
    /// AndroidVerifyReceipt sets it to 3 and StartupInitService counts it down.
    /// </summary>
    public const string androidInitService = "AndroidInitService";

    private AndroidJavaObject _plugin;

    /// <summary>
    /// Stays null until InitService creates it, and each InitService call replaces it with an empty
    /// list, dropping prices from earlier queries.
    /// </summary>
    private List<GoogleProduct> products;

    /// <summary>
    /// Set by the first StartupInitService call, so the counter is consumed at most once per
    /// instance.
    /// </summary>
    public bool isStartupIAPService;

    // paypal
    public string paypalClientId = string.Empty;

    public AndroidIAP()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.evrebex.texaspoker.purchase.UnityPlugin"))
        {
            // The Java class exposes its object through a static instance method, and every later
            // call goes through this handle.
            _plugin = jc.CallStatic<AndroidJavaObject>("instance");
            Log.PrintLog("+++++++++++++++++++++++++AndroidIAP", LogChannel.IAP);
            // SetDebug runs right after the handle is obtained, so plugin logging is configured
            // before any other plugin call.
            SetDebug();
        }
    }

    /// <summary>
    /// 获取当前设备内存大小
    /// </summary>
    public void GetMemoryInfo()
    {
        if (_plugin != null)
        {
            _plugin.Call("getMemoryInfo");
        }
    }

    /// <summary>
    /// 设置日志开关
    /// </summary>
    public void SetDebug()
    {
        if (_plugin != null)
        {
            // The flag is always the string false, so each call turns plugin-side logging off.
            string flag = "false";
            _plugin.Call("setDebug", flag);
            Log.PrintLog("+++++++++++++++++++++++++++SetDebug" + flag, LogChannel.IAP);
        }
    }

    /// <summary>
    /// 获取Applnkdata
    /// </summary>
    public void GetApplinkData()
    {
        if (_plugin != null)
        {
            _plugin.Call("getApplinkData");
            Log.PrintLog("+++++++++++++++++++++++++++GetApplinkData", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 获取Gcm数据
    /// </summary>
    public void GetGcmMsg()
    {
        if (_plugin != null)
        {
            _plugin.Call("getGcmMsg");
            Log.PrintLog("+++++++++++++++++++++++++++GetGcmMsg", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 跳转到FBFanspage
    /// </summary>
    public void GotoFbFansPage()
    {
        if (_plugin != null)
        {
            // The fan page ID is read from the current config data at the moment of the call.
            _plugin.Call("gotoFbFansPage", MonoBehaviorSingleton<Configs>.Instance.CurrentData.fanspageID);
            Log.PrintLog("+++++++++++++++++++++++++++gotoFbFansPage", LogChannel.IAP);
        }
    }


    /// <summary>
    /// 商品支付请求
    /// </summary>
    /// <param name="productId"></param>
    public void Purchase(string productId)
    {
        if (_plugin != null)
        {
            _plugin.Call("purchase", productId);
            Log.PrintLog("+++++++++++++++++++++++++++Purchase", LogChannel.IAP);
        }
    }

    public void ConsumeSku(string productId)
    {
        if (_plugin != null)
        {
            // Maps to the plugin method named consumeServer.
            _plugin.Call("consumeServer", productId);
        }
    }

    /// <summary>
    /// 在退服务器项目中，totalToken没有历史数据，导致验证都不会走。加入此机制再次验证。
    /// </summary>
    public void StartupInitService()
    {
        // Only the first call on this instance does anything; later calls return at once.
        if (!isStartupIAPService)
        {
            isStartupIAPService = true;
            // Example: after a receipt sets the counter to 3, the next run calls InitService and
            // stores 2, then 1, then 0, after which startups skip InitService.
            int initServiceCount = PlayerPrefs.GetInt(androidInitService, 0);
            if (initServiceCount > 0)
            {
                InitService();
                initServiceCount--;
                PlayerPrefs.SetInt(androidInitService, initServiceCount);
            }
        }
    }

    /// <summary>
    /// 初始化Google服务
    /// </summary>
    public void InitService()
    {
        if (_plugin != null)
        {
            // The product list is recreated here, so entries from an earlier inventory query are
            // discarded before the service restarts.
            products = new List<GoogleProduct>();
            // User ID, gold and version tags, the key and the receipt URL are all passed before
            // initService, so the plugin has them when the service starts.
            _plugin.Call("setUid", Singleton<Player>.Instance.UserId.ToString());
            _plugin.Call("setGoldTag", MonoBehaviorSingleton<Configs>.Instance.OriginalConfigsData.android.goldTag);
            _plugin.Call("setVersionTag", MonoBehaviorSingleton<Configs>.Instance.OriginalConfigsData.android.versionTag);
            _plugin.Call("setGoogleKey", MonoBehaviorSingleton<Configs>.Instance.GetGoogleKey());
            _plugin.Call("setPurchaseUrl", ServerAddressManager.IAPReceiptUrl());
            _plugin.Call("initService");
            Log.PrintLog("+++++++++++++++++++++++++++InitService", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 解绑Google服务
    /// </summary>
    public void UnbindService()
    {
        if (_plugin != null)
        {
            _plugin.Call("unbindService");
            Log.PrintLog("+++++++++++++++++++++++++++UnbindService", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 发送本地推送
    /// </summary>
    /// <param name="seconds"></param>
    /// <param name="msg"></param>
    public void SendNotifaction(string seconds, string msg)
    {
        if (_plugin != null)
        {
            _plugin.Call("sendNotifaction", seconds, msg);
            Log.PrintLog("+++++++++++++++++++++++++++SendNotifaction", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 发送邮件
    /// </summary>
    /// <param name="address"></param>
    /// <param name="title"></param>
    /// <param name="text"></param>
    public void SendEmail(string address, string title, string text)
    {
        if (_plugin != null)
        {
            _plugin.Call("sendEmail", address, title, text);
            Log.PrintLog("+++++++++++++++++++++++++++SendEmail", LogChannel.IAP);
        }
    }

    /// <summary>
    /// 解析Google价格
    /// </summary>
    /// <param name="s"></param>
    public void OnQueryInventorySucceeded(string s)
    {
        // Null or empty input returns at once and leaves the product list and the store's price
        // delegate unchanged.
        if (string.IsNullOrEmpty(s))
        {
            return;
        }
        Log.PrintLog("++++++++++++++++++++++++JsonParse: " + s, LogChannel.IAP);
        // Any exception from parsing or casting ends the loop quietly; products added before it
        // stay in the list, and the price delegate is not assigned.
        try
        {
            // Expects a JSON array of objects; e.g. [{"productId":"a","price":"1.99"}] yields one
            // GoogleProduct with ID a and price 1.99.
            IList array = LitJson.JsonMapper.ToObject(s);
            int count = array.Count;
            for (int i = 0; i < count; i++)
            {
                IDictionary item = (IDictionary)array[i];
                // An entry missing either key is skipped, and the loop goes on to the next one.
                if (item.Contains("productId") && item.Contains("price"))
                {
                    GoogleProduct googleProduct = new GoogleProduct(item["productId"].ToString(), item["price"].ToString());
                    // Entries are appended, so a second query without InitService in between can
                    // list the same ID twice; GetProductPrice then returns the first match.
                    products.Add(googleProduct);
                }
            }
            // The store gets this lookup only after the whole array has been read without an
            // exception.
            Singleton<StoreManager>.Instance.GetProductPriceDelegate = GetProductPrice;
        }
        catch (System.Exception)
        {

        }

    }

    /// <summary>
    /// 获取Google价格
    /// </summary>
    /// <param name="productId"></param>
    /// <returns></returns>
    public string GetProductPrice(string productId)
    {
        // Returns null both before InitService has run and when no ID matches; the match is an
        // exact, case-sensitive string comparison.
        if (products == null)
        {
            return null;
        }
        foreach (GoogleProduct product in products)
        {
            if (productId.Equals(product.ProductId))
            {
                return product.Price;
            }
        }
        return null;
    }

    /// <summary>
    /// Fortumo
    /// </summary>
    public void FortumoPurchase(string serviceId, string inAppSecret, string type)
    {
        // The third argument joins the user ID and the type with an underscore; e.g. user 42 with
        // type chips sends 42_chips.
        _plugin.Call("fortumoPurchase", serviceId, inAppSecret, Singleton<Player>.Instance.UserId.ToString() + "_" + type);
    }

    public void PaypalPurchase(string productId, string amount, string currency)
    {
        if (_plugin != null)
        {
            _plugin.Call("paypalPurchase", productId, amount, currency);
            Log.PrintLog("+++++++++++++++++++++++++++Purchase", LogChannel.IAP);
        }
    }

    public long GetSDCardAvailableSize()
    {
        if (_plugin != null)
        {
            long size = _plugin.Call<long>("GetSDCardAvailableSize");
            // The log shows the size divided by PlatformUtility.MB, but the raw plugin value is
            // what is returned.
            Log.PrintLog("+++++++++++++++++++++++++++GetSDCardAvailableSize:" + (size / PlatformUtility.MB) + "M", LogChannel.IAP);
            return size;
        }
        // Without a plugin handle the available size reads as 0.
        return 0;
    }

    public void ShowDatePicker(string gameObject, string year, string month, string day)
    {
        if (_plugin != null)
        {
            _plugin.Call("ShowDatePicker", gameObject, year, month, day);
        }
    }

    public void CopyToClipboard(string text)
    {
        if (_plugin != null)
        {
            _plugin.Call("CopyToClipboard", text);
        }
    }

    public void RequestPermission(string permission)
    {
        if (_plugin != null)
        {
            _plugin.Call("RequestPermission", permission);
        }
    }

    public bool IsPermissionGranter(string permission)
    {
        if (_plugin != null)
        {
            return _plugin.Call<bool>("IsPermissionGranter", permission);
        }
        // Without a plugin handle every permission is reported as granted.
        return true;
    }

    public void GotoAppDetailsSetting()
    {
        if (_plugin != null)
        {
            _plugin.Call("GotoAppDetailsSetting");
        }
    }

    /// <summary>
    /// Reports a verification outcome back to the plugin; AndroidVerifyReceipt passes duplicate as
    /// 1 when the server returned a nonzero code.
    /// </summary>
    public void VerifyReceiptFinish(string orderid, string duplicate)
    {
        if (_plugin != null)
        {
            _plugin.Call("VerifyReceiptFinish", orderid, duplicate);
        }
    }

    /// <summary>
    /// AndroidVerifyReceipt uses this to pass failure details to the plugin: the order ID, a
    /// failure type and the raw data.
    /// </summary>
    public void LogPurchaseData(string orderid, string type, string data)
    {
        if (_plugin != null)
        {
            _plugin.Call("logPurchaseData", orderid, type, data);
        }
    }

    public bool IsInstalledApk(string packageName)
    {
        if (_plugin != null)
        {
            return _plugin.Call<bool>("IsInstalledApk", packageName);
        }
        // Without a plugin handle no package counts as installed.
        return false;
    }

    public void StartApp(string packageName)
    {
        if (_plugin != null)
        {
            _plugin.Call("StartApp", packageName);
        }
    }

    public void OpenMarket(string url)
    {
        if (_plugin != null)
        {
            _plugin.Call("OpenMarket", url);
        }
    }

    public void FinishUnityActivity()
    {
        if (_plugin != null)
        {
            _plugin.Call("FinishUnityActivity");
        }
    }
}
