/*
 * Sends Adjust the IOSVersionDiffs.buyIAP event, with the bought product id as a callback
 * parameter.
 */
using com.adjust.sdk;

public class AdjustManager : Singleton<AdjustManager>
{
    public void ReportBuyIAP(string productId)
    {
        AdjustEvent adjustEvent = new AdjustEvent(IOSVersionDiffs.buyIAP);
        adjustEvent.addCallbackParameter("productId", productId);
        Adjust.trackEvent(adjustEvent);
    }
}
