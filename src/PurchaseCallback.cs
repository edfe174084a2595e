/*
 * Handlers that each take one string: purchase results, push tokens, push messages and app-link
 * data. A successful purchase shows a localized tip, reports the product to analytics and to
 * Facebook, and removes any recharge coupon for it. A cancellation only logs a Facebook event.
 * Push messages and link payloads are stored in PlayerPrefs under Gcm and Applink; the push
 * message is URL-escaped first.
 */
using UnityEngine;
using com.ralroria.socialpoker;

public class PurchaseCallback : MonoBehaviour
{
    public void PurchaseSuccess(string productId)
    {
        Log.PrintLog("----------------------PurchaseSuccess: " + productId, LogChannel.Purchase);
        string message = LocalizeString.LocalizeStringKey("buy_success");
        NormalTipMessage.ShowNormalTipMessage(message, false);
        Singleton<AdjustManager>.Instance.ReportBuyIAP(productId);

        // Facebook
        FBEvent.LogPurchasedEvent(productId);

        // 谷歌支付成功 ，移除充值优惠券
        Singleton<RechargeCouponManager>.Instance.RemoveCoupon(productId);
    }

    public void PurchaseCancelled(string productId)
    {
        FBEvent.LogPurchaseCancelledEvent(productId);
    }

    public void GetGcmId(string id)
    {
        // A null or empty token is only logged, and the stored token stays as it was.
        if (!string.IsNullOrEmpty(id))
        {
            Singleton<PushManager>.Instance.FcmToken = id;
        }
        Log.PrintLog("----------------------------------GetGcmId: " + id, LogChannel.Gcm);
    }
    public void UpdateFcmToken(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            Singleton<PushManager>.Instance.UpdateMobilePushToken(id);
        }
        Log.PrintLog("----------------------------------UpdateFcmToken: " + id, LogChannel.Gcm);
    }

    public void GetGcmMsg(string gcmMsg)
    {
        PlayerPrefs.SetString("Gcm", WWW.EscapeURL(gcmMsg));
        Log.PrintLog("+++++++++++++++++++++++++++GetGcmMsg: " + gcmMsg, LogChannel.Gcm);
    }

    public void GetApplnkData(string msg)
    {
        PlayerPrefs.SetString("Applink", msg);
        Log.PrintLog("+++++++++++++++++++++++++++GetApplnkData: " + msg, LogChannel.Applink);
    }

    public void LogAndroidPurchaseData(string data)
    {
        // Sent to AmfLog only when log_abnormal_recharge is exactly 1; the local log line is
        // written in every case.
        if (AmfLog.log_abnormal_recharge == 1)
            AmfLog.Log("Purchase", data);
        Log.PrintLog("+++++++++++++++++++++++++++LogAndroidPurchaseData: " + data, LogChannel.Purchase);
    }

    public void DisablePurchaseShowSwitchApp(string msg)
    {
        if(MonoBehaviorSingleton<SwitchApp>.Instance.result != null)
        MonoBehaviorSingleton<SwitchApp>.Instance.result.lastRequestTime = 0;
        MonoBehaviorSingleton<SwitchApp>.Instance.GetSwitchAppConfig();
    }
}
