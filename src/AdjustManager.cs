using com.adjust.sdk;

public class AdjustManager : Singleton<AdjustManager>
{
    public const string buyIAPEventToken = "YOUR_ADJUST_BUY_IAP_EVENT_TOKEN";

    public void ReportBuyIAP(string productId)
    {
        AdjustEvent adjustEvent = new AdjustEvent(buyIAPEventToken);
        adjustEvent.addCallbackParameter("productId", productId);
        Adjust.trackEvent(adjustEvent);
    }
}
