/*
 * Tests the Fortumo-style chips and coins store pages, their ChipCellFortumo cells, coupon badges
 * and buy rules, and the XML catalogue entries. Page opens a window, picks PayPal to leave the
 * method page, waits briefly and returns the cells in child order. StoreManager and the coupon
 * manager are singletons, so the constructor clears the coupon data and its view callback, and
 * Dispose restores the pay type and recharge flag the tests change.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using com.evrebex.texaspoker.purchase;
using UnityEngine;
using UnityEngine.UI;
using XMLConfig;
using Xunit;

public class StoreTests : IDisposable
{
    readonly UnityPlugin plugin = UnityPlugin.instance();
    readonly RechargeCouponManager coupons = Singleton<RechargeCouponManager>.Instance;
    readonly StoreManager store = Singleton<StoreManager>.Instance;

    public StoreTests()
    {
        TestGame.Start();
        _ = Singleton<AndroidIAP>.Instance;
        plugin.calls.Clear();
        // With no coupon data and no view callback, every cell starts without a badge.
        coupons.rechargeCouponData = null;
        coupons.UpdateCouponView = null;
    }

    public void Dispose()
    {
        store.fortumoPayType = Config.FortumoPaymentUiType.ShowPaymentType;
        store.isRechargeState = false;
    }

    ChipCellFortumo[] Page(bool chips)
    {
        GameObject window = TestGame.Open(chips ? "ChipsViewFortumo" : "CoinsViewFortumo", AssetBundleName.store.ToString());
        Engine.Click("PaypalButton");
        // The 0.06 s advance gives the opened page time to build its cells before they are
        // collected.
        Engine.Advance(0.06f);
        return window.transform.FindChild(chips ? "ChipsPage/Content" : "CoinsPage/Content").Cast<Transform>().Select(t => t.GetComponent<ChipCellFortumo>()).ToArray();
    }

    static string Label(ChipCellFortumo cell, string path)
    {
        return cell.transform.FindChild(path).GetComponent<Text>().text;
    }

    [Fact]
    public void PagesBuildOneCellPerPackageInDisplayOrder()
    {
        ChipCellFortumo[] chips = Page(true);
        // Display order differs from package order: the first shown cell holds package 2
        // (chips_880000). Only the first and last cells show the flag.
        Assert.Equal(new[] { 2, 0, 1, 3, 4, 5 }, chips.Select(c => c.posIndex));
        Assert.Equal("chips_880000", chips[0].productId);
        Assert.Equal(new[] { true, false, false, false, false, true }, chips.Select(c => c.activeFlag.gameObject.activeSelf));
        // Each chip icon's material is named after the cell's package index, and every cell shows
        // the PayPal icon.
        Assert.All(chips, c => Assert.True(c.iconSprite.material.name == "Chips" + c.posIndex && c.payMethodImage.material.name == "PayByPaypal"));
        // Hiding the payment type makes the coins page show the Fortumo icon and the text "Pay by
        // Fortumo" in place of a price.
        store.fortumoPayType = Config.FortumoPaymentUiType.HidePaymentType;
        ChipCellFortumo[] coins = Page(false);
        Assert.True(coins[0].iconSprite.material.name == "Coins5" && coins[0].payMethodImage.material.name == "PayByFortumo");
        Assert.Equal("Pay by Fortumo", coins[0].priceText.text);
        Assert.Equal("coins_55", coins[1].productId);
    }

    [Fact]
    public void CellShowsAmountsPointsAndItsOwnPrice()
    {
        ChipCellFortumo[] chips = Page(true);
        // The old amount is struck through by putting U+0336 (combining long stroke overlay) after
        // each character of "400,000".
        Assert.Equal(string.Concat("400,000".Select(c => c + "\u0336")), chips[2].oldChipText.text);
        Assert.Equal("52 VIP points", Label(chips[2], "Points"));
        Assert.Equal("420,000", chips[2].newChipText.text);
        Assert.Equal("$ 4.99", chips[2].priceText.text);
        // A cell with no old amount hides that text.
        Assert.False(chips[1].oldChipText.gameObject.activeSelf);
        Assert.Equal("54 VIP points", Label(Page(false)[2], "Points"));
        // The price is sent to every cell, but only the cell for chips_420000 takes it; the others
        // keep their built-in price, such as $ 0.99.
        Array.ForEach(chips, c => c.RecvProductPrice("chips_420000", "€4.50"));
        Assert.Equal("€4.50", chips[2].priceText.text);
        Assert.Equal("$ 0.99", chips[1].priceText.text);
    }

    [Fact]
    public void CouponBadgeFollowsTheBestMatchingCoupon()
    {
        ChipCellFortumo[] chips = Page(true);
        ChipCellFortumo coins = Page(false)[2];
        Func<ChipCellFortumo, GameObject> badge = c => c.transform.FindChild("Coupon").gameObject;
        Assert.DoesNotContain(chips, c => badge(c).activeSelf);
        coupons.rechargeCouponData = new Model.RechargeCouponData();
        // Template 999 is not in the catalogue, as the last test shows. Of the six chip cells only
        // the third shows a badge ("+10%"), and the coins cell shows none.
        coupons.rechargeCouponData.infos.AddRange(new uint[] { 2, 3, 999 }.Select(id => new Model.RechargeCouponInfo { couponTId = id }));
        coupons.UpdateCouponView();
        Assert.Equal(new[] { false, false, true, false, false, false }, chips.Select(c => badge(c).activeSelf));
        Assert.Equal("+10%", Label(chips[2], "Coupon/Text"));
        Assert.False(badge(coins).activeSelf);
        // Clicking the badge opens the package view.
        badge(chips[2]).GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(Engine.Find("PackageView"));
        int listeners = coupons.UpdateCouponView.GetInvocationList().Length;
        UnityEngine.Object.Destroy(chips[0].gameObject);
        Engine.Frame();
        // Destroying a cell removes its handler from UpdateCouponView, so the invocation list
        // shrinks by one.
        Assert.Equal(listeners - 1, coupons.UpdateCouponView.GetInvocationList().Length);
    }

    [Fact]
    public void BuyAsksAndroidIAPUnlessRechargingOrThePriceIsUnknown()
    {
        ChipCellFortumo cell = Page(true)[2];
        cell.buyBtn.onClick.Invoke();
        Assert.Equal("purchase(chips_420000)", plugin.calls.Single());
        store.isRechargeState = true;
        // While a recharge is running, the buy button shows a wait tip and sends nothing to the
        // plugin.
        cell.buyBtn.onClick.Invoke();
        Assert.Equal("A recharge is in progress, please wait.", TestGame.TextOf("NormalTipMessage"));
        store.isRechargeState = false;
        // A price text of "??" also blocks the purchase; the plugin still holds only the first
        // call.
        cell.priceText.text = "??";
        cell.buyBtn.onClick.Invoke();
        Assert.Single(plugin.calls);
    }

    [Fact]
    public void MethodChoosersSwitchPagesAndStartFortumo()
    {
        // User id 7 becomes the "7_chips" suffix of the Fortumo call.
        Singleton<Player>.Instance.UserId = 7;
        GameObject chips = TestGame.Open("ChipsViewFortumo", AssetBundleName.store.ToString());
        Func<string, bool> shown = name => chips.transform.FindChild(name).gameObject.activeSelf;
        Assert.True(shown("MethodPage") && !shown("ChipsPage") && !shown("BackButton"));
        Assert.True(Engine.Click("PaypalButton"));
        Assert.True(shown("ChipsPage") && shown("BackButton") && !shown("MethodPage"));
        Assert.True(Engine.Click("BackButton"));
        Assert.True(shown("MethodPage") && !shown("BackButton") && !shown("ChipsPage"));
        Assert.True(Engine.Click("FortumoButton"));
        Assert.Equal("fortumoPurchase(YOUR_FORTUMO_ANDROID_CHIPS_SERVICE_ID, YOUR_FORTUMO_IOS_CHIPS_SERVICE_ID, 7_chips)", plugin.calls.Single());
        store.fortumoPayType = Config.FortumoPaymentUiType.HidePaymentType;
        GameObject coins = TestGame.Open("CoinsViewFortumo", AssetBundleName.store.ToString());
        // With the payment type hidden, the coins window opens straight on its package page.
        Assert.True(coins.transform.FindChild("CoinsPage").gameObject.activeSelf && !coins.transform.FindChild("MethodPage").gameObject.activeSelf);
    }

    [Fact]
    public void CatalogueEntriesReadTheirElements()
    {
        // One element feeds every catalogue class, so differences in the results come from each
        // class alone.
        XElement el = XElement.Parse("<item><type>3</type><desc>a|b</desc><visible>1</visible></item>");
        Prop[] props = { new ChampionshipTicks(el), new Chest(el), new ChestTreasure(el), new ExpCard(el),
            new ExpressionCard(el), new RechargeCouponXml(el), new StoreTip(el), new VIPExperienceCard(el) };
        // The type bytes differ per class even though all of them read the same <type>3</type>.
        Assert.Equal(new byte[] { 8, 5, 0, 2, 4, 9, 3, 7 }, props.Select(p => p.type));
        // Most classes turn '|' into a newline. StoreTip keeps the raw text and ChestTreasure
        // leaves desc null.
        Assert.Equal(new[] { "a\nb", "a\nb", null, "a\nb", "a\nb", "a\nb", "a|b", "a\nb" }, props.Select(p => p.desc));
        Assert.Equal(1, ((ChampionshipTicks)props[0]).visible);
        Gift gift = new Gift { id = 7 };
        // Gifts with the same id are equal; comparing with null gives false rather than throwing.
        Assert.True(gift.Equals(new Gift { id = 7 }) && !gift.Equals((Gift)null));
        Assert.Equal(42000, Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon(3).additional_value);
        Assert.Null(Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon(999));
    }
}
