/*
 * Holds a product price lookup, a recharge-in-progress flag and the payment UI type.
 */
using System;

public class StoreManager : Singleton<StoreManager>
{
    public Func<string, string> GetProductPriceDelegate;

    public bool isRechargeState;

    public Config.FortumoPaymentUiType fortumoPayType;
}
