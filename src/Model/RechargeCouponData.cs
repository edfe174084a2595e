/*
 * Recharge coupons: a list of entries, each holding a couponTId.
 */
using System.Collections.Generic;

namespace Model
{
    public class RechargeCouponData
    {
        public List<RechargeCouponInfo> infos = new List<RechargeCouponInfo>();
    }

    public class RechargeCouponInfo
    {
        public uint couponTId;
    }
}
