/*
 * Loads the recharge coupons from rechargecoupon.xml under the program's folder once, when the
 * singleton is first used, and indexes them by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

/// <summary>
/// The item catalogue that ships with the game (Resources/XMLConfig).
/// </summary>
public class XMLResourceConfig : Singleton<XMLResourceConfig>
{
    private Dictionary<int, XMLConfig.RechargeCouponXml> rechargeCoupons = new Dictionary<int, XMLConfig.RechargeCouponXml>();

    public XMLResourceConfig()
    {
        // A missing or malformed file makes XElement.Load throw here, so the first use of Instance
        // fails.
        XElement root = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "XMLConfig", "rechargecoupon.xml"));
        foreach (XElement el in root.Elements())
        {
            XMLConfig.RechargeCouponXml coupon = new XMLConfig.RechargeCouponXml(el);
            // A later element with the same id replaces the earlier one.
            rechargeCoupons[coupon.id] = coupon;
        }
    }

    public XMLConfig.RechargeCouponXml FindRechargeCoupon(int id)
    {
        XMLConfig.RechargeCouponXml coupon;
        // An unknown id leaves coupon null, and RemoveCoupon skips a null coupon.
        rechargeCoupons.TryGetValue(id, out coupon);
        return coupon;
    }
}
