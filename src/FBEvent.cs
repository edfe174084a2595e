/*
 * Logs purchase-flow events to Facebook. Checkout start carries content, item count, payment-info
 * and currency parameters; purchase and cancellation carry only the product id.
 */
using System.Collections.Generic;
using Facebook.Unity;

public class FBEvent
{
    public static void LogInitiatedCheckoutEvent(string productId, string type, int count, bool paymentInfoAvailable, string currency, double price)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters["fb_content_id"] = productId;
        parameters["fb_content_type"] = type;
        parameters["fb_num_items"] = count;
        // The flag is sent as 1 or 0 rather than as a bool.
        parameters["fb_payment_info_available"] = paymentInfoAvailable ? 1 : 0;
        parameters["fb_currency"] = currency;
        // The price is passed as the event's value, narrowed from double to float.
        FB.LogAppEvent("fb_mobile_initiated_checkout", (float)price, parameters);
    }

    public static void LogPurchasedEvent(string productId)
    {
        // No value is given here, so the purchase event carries no amount.
        FB.LogAppEvent("fb_mobile_purchase", null, new Dictionary<string, object> { { "fb_content_id", productId } });
    }

    public static void LogPurchaseCancelledEvent(string productId)
    {
        // This event name lacks the fb_mobile_ prefix that the other two events use.
        FB.LogAppEvent("purchase_cancelled", null, new Dictionary<string, object> { { "fb_content_id", productId } });
    }
}
