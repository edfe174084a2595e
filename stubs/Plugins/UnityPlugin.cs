// Stand-in of the Android plug-in com.evrebex.texaspoker.purchase.UnityPlugin (Google Play billing and device
// helpers). It records every call in `calls` and answers as an unpaid device: a purchase calls back
// PurchaseCancelled; only a test's own call to Pay makes one succeed. Callbacks go out as Unity's
// UnitySendMessage to PurchaseCallback, AndroidPermissionGranter (the user grants what is asked) and
// AndroidVerifyReceipt.
using System.Collections.Generic;
using System.IO;
using com.unity3d.player;

namespace com.evrebex.texaspoker.purchase
{
    public class UnityPlugin
    {
        private static UnityPlugin plugin = new UnityPlugin();

        public List<string> calls = new List<string>();
        public List<string> grantedPermissions = new List<string>();
        public List<string> installedApps = new List<string>();
        public string gcmMsg = string.Empty;
        public string applinkData = string.Empty;
        public string uid;

        public static UnityPlugin instance()
        {
            return plugin;
        }

        private void Record(string method, params string[] args)
        {
            calls.Add(method + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// What Google Play does for a paid purchase: the success callback, then the receipt to verify.
        /// </summary>
        public void Pay(string productId, string orderId)
        {
            UnityPlayer.UnitySendMessage("PurchaseCallback", "PurchaseSuccess", productId);
            UnityPlayer.UnitySendMessage("AndroidVerifyReceipt", "VerityHttpReceipt",
                "{\"orderid\":\"" + orderId + "\",\"uid\":\"" + uid + "\",\"productId\":\"" + productId + "\",\"purchaseToken\":\"token_" + orderId + "\"}");
        }

        public void setDebug(string flag) { Record("setDebug", flag); }
        public void getMemoryInfo() { Record("getMemoryInfo"); }

        public void getApplinkData()
        {
            Record("getApplinkData");
            UnityPlayer.UnitySendMessage("PurchaseCallback", "GetApplnkData", applinkData);
        }

        public void getGcmMsg()
        {
            Record("getGcmMsg");
            UnityPlayer.UnitySendMessage("PurchaseCallback", "GetGcmMsg", gcmMsg);
        }

        public void gotoFbFansPage(string fanspageId) { Record("gotoFbFansPage", fanspageId); }

        public void purchase(string productId)
        {
            Record("purchase", productId);
            UnityPlayer.UnitySendMessage("PurchaseCallback", "PurchaseCancelled", productId);
        }

        public void consumeServer(string productId) { Record("consumeServer", productId); }

        public void setUid(string uid)
        {
            Record("setUid", uid);
            this.uid = uid;
        }

        public void setGoldTag(string tag) { Record("setGoldTag", tag); }
        public void setVersionTag(string tag) { Record("setVersionTag", tag); }
        public void setGoogleKey(string key) { Record("setGoogleKey", key); }
        public void setPurchaseUrl(string url) { Record("setPurchaseUrl", url); }
        public void initService() { Record("initService"); }
        public void unbindService() { Record("unbindService"); }
        public void sendNotifaction(string seconds, string msg) { Record("sendNotifaction", seconds, msg); }
        public void sendEmail(string address, string title, string text) { Record("sendEmail", address, title, text); }
        public void fortumoPurchase(string serviceId, string inAppSecret, string payload) { Record("fortumoPurchase", serviceId, inAppSecret, payload); }

        public void paypalPurchase(string productId, string amount, string currency)
        {
            Record("paypalPurchase", productId, amount, currency);
            UnityPlayer.UnitySendMessage("PurchaseCallback", "PurchaseCancelled", productId);
        }

        public long GetSDCardAvailableSize()
        {
            Record("GetSDCardAvailableSize");
            return new DriveInfo(System.AppContext.BaseDirectory).AvailableFreeSpace;
        }

        public void ShowDatePicker(string gameObject, string year, string month, string day) { Record("ShowDatePicker", gameObject, year, month, day); }
        public void CopyToClipboard(string text) { Record("CopyToClipboard", text); }

        public void RequestPermission(string permission)
        {
            Record("RequestPermission", permission);
            grantedPermissions.Add(permission);
            UnityPlayer.UnitySendMessage("AndroidPermissionGranter", "OnGranter", permission);
        }

        /// <summary>
        /// A permission not yet granted is asked for at once (the device's user grants it) and answers false.
        /// </summary>
        public bool IsPermissionGranter(string permission)
        {
            Record("IsPermissionGranter", permission);
            if (grantedPermissions.Contains(permission))
            {
                return true;
            }
            RequestPermission(permission);
            return false;
        }

        public void GotoAppDetailsSetting() { Record("GotoAppDetailsSetting"); }
        public void VerifyReceiptFinish(string orderid, string duplicate) { Record("VerifyReceiptFinish", orderid, duplicate); }
        public void logPurchaseData(string orderid, string type, string data) { Record("logPurchaseData", orderid, type, data); }

        public bool IsInstalledApk(string packageName)
        {
            Record("IsInstalledApk", packageName);
            return installedApps.Contains(packageName);
        }

        public void StartApp(string packageName) { Record("StartApp", packageName); }
        public void OpenMarket(string url) { Record("OpenMarket", url); }
        public void FinishUnityActivity() { Record("FinishUnityActivity"); }
    }
}
