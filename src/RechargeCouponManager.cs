using System;
using UnityEngine.Events;

public class RechargeCouponManager : Singleton<RechargeCouponManager>
{
    public UnityAction UpdateCouponView;

    public Model.RechargeCouponData rechargeCouponData;

    /// <summary>
    /// A bought chip package uses up the coupon the store showed for it: the one with the largest bonus
    /// among those whose value equals the package's chips.
    /// </summary>
    public void RemoveCoupon(string productId)
    {
        int posIndex = Array.IndexOf(PaypalProductIds.paypalChips, productId);
        if (rechargeCouponData == null || posIndex < 0)
        {
            return;
        }
        Model.RechargeCouponInfo best = null;
        int maxAdditionalValue = -1;
        foreach (Model.RechargeCouponInfo info in rechargeCouponData.infos)
        {
            XMLConfig.RechargeCouponXml xml = Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon((int)info.couponTId);
            if (xml != null && xml.value == (int)ProductIds.chipsAmounts[posIndex] && xml.additional_value > maxAdditionalValue)
            {
                best = info;
                maxAdditionalValue = xml.additional_value;
            }
        }
        if (best != null)
        {
            rechargeCouponData.infos.Remove(best);
            if (UpdateCouponView != null)
            {
                UpdateCouponView();
            }
        }
    }
}
