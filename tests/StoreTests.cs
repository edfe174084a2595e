using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using com.evrebex.texaspoker.purchase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : IDisposable
{
    readonly UnityPlugin plugin = UnityPlugin.instance();
    Material[] materials = Enumerable.Range(0, 6).Select(i => new Material()).ToArray();
    Material[] payMaterials = { new Material(), new Material() };

    public StoreTests()
    {
        TestGame.Start();
        plugin.calls.Clear();
        Singleton<RechargeCouponManager>.Instance.rechargeCouponData = null;
        Singleton<RechargeCouponManager>.Instance.UpdateCouponView = null;
    }

    public void Dispose()
    {
        Singleton<StoreManager>.Instance.fortumoPayType = Config.FortumoPaymentUiType.ShowPaymentType;
        Singleton<StoreManager>.Instance.isRechargeState = false;
    }

    List<ChipCellFortumo> Page(bool chips, Config.FortumoPaymentUiType payType = Config.FortumoPaymentUiType.ShowPaymentType)
    {
        Singleton<StoreManager>.Instance.fortumoPayType = payType;
        GameObject content = new GameObject("Content");
        GameObject page = new GameObject(chips ? "ChipsPage" : "CoinsPage");
        if (chips)
        {
            ChipsPage chipsPage = page.AddComponent<ChipsPage>();
            chipsPage.content = content;
            chipsPage.storeMaterialList_chip = materials;
            chipsPage.payMethodMaterial = payMaterials;
        }
        else
        {
            CoinsPage coinsPage = page.AddComponent<CoinsPage>();
            coinsPage.content = content;
            coinsPage.storeMaterialList_coin = materials;
            coinsPage.payMethodMaterial = payMaterials;
        }
        Engine.Advance(0.06f);
        List<ChipCellFortumo> cells = new List<ChipCellFortumo>();
        foreach (Transform child in content.transform)
        {
            cells.Add(child.GetComponent<ChipCellFortumo>());
        }
        return cells;
    }

    static string Struck(string text)
    {
        return string.Concat(text.Select(c => c + "\u0336"));
    }

    static Model.RechargeCouponData Coupons(params uint[] ids)
    {
        Model.RechargeCouponData data = new Model.RechargeCouponData();
        data.infos.AddRange(ids.Select(id => new Model.RechargeCouponInfo { couponTId = id }));
        return data;
    }

    [Fact]
    public void PagesBuildOneCellPerPackageInDisplayOrder()
    {
        List<ChipCellFortumo> chips = Page(true);
        Assert.Equal(new[] { 2, 0, 1, 3, 4, 5 }, chips.Select(c => c.posIndex));
        Assert.Equal(new[] { "chips_880000", "chips_80000", "chips_420000", "chips_4600000", "chips_9600000", "chips_19400000" }, chips.Select(c => c.productId));
        Assert.Equal(new[] { true, false, false, false, false, true }, chips.Select(c => c.activeFlag.gameObject.activeSelf));
        Assert.All(chips, c => Assert.Same(materials[c.posIndex], c.iconSprite.material));
        Assert.All(chips, c => Assert.Same(payMaterials[1], c.payMethodImage.material));

        List<ChipCellFortumo> coins = Page(false, Config.FortumoPaymentUiType.HidePaymentType);
        Assert.Equal(7, coins.Count);
        Assert.Equal(PayMethod.fortumo, coins[0].payMethod);
        Assert.Same(materials[5], coins[0].iconSprite.material);
        Assert.Same(payMaterials[0], coins[0].payMethodImage.material);
        Assert.Equal(new[] { "coins_55", "coins_5", "coins_27", "coins_288", "coins_600", "coins_1212" }, coins.Skip(1).Select(c => c.productId));
        Assert.True(coins[6].activeFlag.gameObject.activeSelf);
    }

    [Fact]
    public void CellShowsAmountsPointsAndPrice()
    {
        List<ChipCellFortumo> chips = Page(true, Config.FortumoPaymentUiType.HidePaymentType);
        ChipCellFortumo fortumo = chips[0], chips80000 = chips[2], chips420000 = chips[3];
        string points = LocalizeString.LocalizeStringKey("vipMenbership_xPoints");

        Assert.Equal(Struck("400,000"), chips420000.oldChipText.text);
        Assert.Equal(string.Format(points, "52"), chips420000.transform.FindChild("Points").GetComponent<Text>().text);
        Assert.Equal("420,000", chips420000.newChipText.text);
        Assert.Equal("$ 4.99", chips420000.priceText.text);
        Assert.False(chips80000.oldChipText.gameObject.activeSelf);
        Assert.Equal(LocalizeString.LocalizeStringKey("pay_by_fortumo"), fortumo.priceText.text);

        ChipCellFortumo coins27 = Page(false)[2];
        Assert.Equal(Struck("25"), coins27.oldChipText.text);
        Assert.Equal(string.Format(points, "54"), coins27.transform.FindChild("Points").GetComponent<Text>().text);

        foreach (ChipCellFortumo cell in chips)
        {
            cell.RecvProductPrice("chips_420000", "€4.50");
        }
        Assert.Equal("€4.50", chips420000.priceText.text);
        Assert.Equal("$ 0.99", chips80000.priceText.text);
    }

    [Fact]
    public void CouponBadgeShowsTheBestMatchingCouponOnChipCellsWhileTheCellLives()
    {
        RechargeCouponManager manager = Singleton<RechargeCouponManager>.Instance;
        manager.rechargeCouponData = Coupons(2, 3, 999);
        List<ChipCellFortumo> chips = Page(true);
        ChipCellFortumo coins27 = Page(false)[2];
        GameObject badge = chips[2].transform.FindChild("Coupon").gameObject;

        Assert.True(badge.activeSelf);
        Assert.Equal("+10%", badge.transform.FindChild("Text").GetComponent<Text>().text);
        Assert.Equal(new[] { false, false, true, false, false, false }, chips.Select(c => c.transform.FindChild("Coupon").gameObject.activeSelf));
        Assert.False(coins27.transform.FindChild("Coupon").gameObject.activeSelf);

        manager.rechargeCouponData = null;
        manager.UpdateCouponView();
        Assert.False(badge.activeSelf);
        manager.rechargeCouponData = Coupons(4);
        manager.UpdateCouponView();
        Assert.True(chips[0].transform.FindChild("Coupon").gameObject.activeSelf);

        badge.GetComponent<Button>().onClick.Invoke();
        Assert.NotNull(Engine.Find("PackageView"));

        int listeners = manager.UpdateCouponView.GetInvocationList().Length;
        UnityEngine.Object.Destroy(chips[0].gameObject);
        Engine.Frame();
        Assert.Equal(listeners - 1, manager.UpdateCouponView.GetInvocationList().Length);
    }

    [Fact]
    public void BuyAsksAndroidIAPUnlessARechargeIsRunningOrThePriceIsUnknown()
    {
        ChipCellFortumo cell = Page(true)[2];

        cell.buyBtn.onClick.Invoke();
        Assert.Equal(new[] { "purchase(chips_420000)" }, plugin.calls);

        Singleton<StoreManager>.Instance.isRechargeState = true;
        cell.buyBtn.onClick.Invoke();
        Assert.Equal(LocalizeString.LocalizeStringKey("buy_chip_error"), Engine.Find("NormalTipMessage").GetComponent<Text>().text);

        Singleton<StoreManager>.Instance.isRechargeState = false;
        cell.priceText.text = "??";
        cell.buyBtn.onClick.Invoke();
        Assert.Single(plugin.calls);
    }

    [Fact]
    public void MethodChoosersSwitchBetweenChooserAndListAndStartFortumo()
    {
        uint uid = PurchasesTests.Login();
        plugin.calls.Clear();
        foreach (bool chips in new[] { true, false })
        {
            GameObject view = new GameObject("StoreView");
            GameObject methodPage = new GameObject("MethodPage"), listPage = new GameObject("ListPage"), back = new GameObject("BackButton");
            back.transform.SetParent(view.transform, false);
            MonoBehaviour behaviour;
            Text paypalText = new GameObject("PaypalText", typeof(Text)).GetComponent<Text>(), fortumoText = new GameObject("FortumoText", typeof(Text)).GetComponent<Text>();
            if (chips)
            {
                ChipsViewFortumo chipsView = view.AddComponent<ChipsViewFortumo>();
                chipsView.chipsMethodPage = methodPage;
                chipsView.chipsPage = listPage;
                chipsView.payByPaypalText = paypalText;
                chipsView.payByFortumoText = fortumoText;
                behaviour = chipsView;
            }
            else
            {
                CoinsViewFortumo coinsView = view.AddComponent<CoinsViewFortumo>();
                coinsView.coinsMethodPage = methodPage;
                coinsView.ccoinsPage = listPage;
                coinsView.payByPaypalText = paypalText;
                coinsView.payByFortumoText = fortumoText;
                behaviour = coinsView;
                Singleton<StoreManager>.Instance.fortumoPayType = Config.FortumoPaymentUiType.HidePaymentType;
            }
            Engine.Frame();
            Assert.Equal(chips, methodPage.activeSelf);
            Assert.Equal(!chips, listPage.activeSelf);
            Assert.Equal(LocalizeString.LocalizeStringKey("pay_by_fortumo"), fortumoText.text);

            behaviour.GetType().GetMethod("ClickPaypal").Invoke(behaviour, null);
            Assert.True(listPage.activeSelf && back.activeSelf && !methodPage.activeSelf);
            behaviour.GetType().GetMethod("ClickBack").Invoke(behaviour, null);
            Assert.True(methodPage.activeSelf && !back.activeSelf && !listPage.activeSelf);
            behaviour.GetType().GetMethod("ClickFortumo").Invoke(behaviour, null);
        }
        Assert.Equal(new[] { "fortumoPurchase(YOUR_FORTUMO_ANDROID_CHIPS_SERVICE_ID, YOUR_FORTUMO_IOS_CHIPS_SERVICE_ID, " + uid + "_chips)",
            "fortumoPurchase(YOUR_FORTUMO_ANDROID_COINS_SERVICE_ID, YOUR_FORTUMO_IOS_COINS_SERVICE_ID, " + uid + "_coins)" }, plugin.calls);
    }

    [Fact]
    public void CatalogueEntriesReadTheirElementsAndTheShippedCouponsAreFound()
    {
        Func<string, XElement> el = body => XElement.Parse("<item><id>7</id><type>3</type><desc>a|b</desc><days>2</days>" + body + "</item>");
        List<XMLConfig.Prop> props = new List<XMLConfig.Prop> { new XMLConfig.ChampionshipTicks(el("")), new XMLConfig.Chest(el("<sellgold>9</sellgold>")),
            new XMLConfig.ChestTreasure(el("<chestid>1</chestid><tid>4</tid><amount>6</amount>")), new XMLConfig.ExpCard(el("")),
            new XMLConfig.ExpressionCard(el("<amount>12</amount>")), new XMLConfig.RechargeCouponXml(el("<value>100</value><additional_value>10</additional_value>")),
            new XMLConfig.StoreTip(el("")), new XMLConfig.VIPExperienceCard(el("<file280x408>h</file280x408>")) };

        Assert.All(props, p => Assert.Equal(7, p.id));
        Assert.Equal(new byte[] { 8, 5, 0, 2, 4, 9, 3, 7 }, props.Select(p => p.type));
        Assert.Equal(new[] { "a\nb", "a\nb", null, "a\nb", "a\nb", "a\nb", "a|b", "a\nb" }, props.Select(p => p.desc));
        Assert.Equal(3, ((XMLConfig.ChampionshipTicks)props[0]).championshipType);
        Assert.Equal(9, ((XMLConfig.Chest)props[1]).sellGold);
        Assert.Equal("[ChestTreasure][chestid:1][type:3][tid:4][amount:6]", props[2].ToString());
        Assert.Equal(2, ((XMLConfig.ExpCard)props[3]).days);
        Assert.Equal(12, ((XMLConfig.ExpressionCard)props[4]).amout);
        Assert.Equal(10, ((XMLConfig.RechargeCouponXml)props[5]).additional_value);
        XMLConfig.VIPExperienceCard vip = (XMLConfig.VIPExperienceCard)props[7];
        Assert.Equal(new object[] { "h", 2, 0 }, new object[] { vip.file280x408, vip.days, vip.vipLevel });
        Assert.True(new XMLConfig.Gift { id = 7 }.Equals(new XMLConfig.Gift { id = 7 }));
        Assert.False(new XMLConfig.Gift { id = 7 }.Equals((XMLConfig.Gift)null));

        XMLConfig.RechargeCouponXml shipped = Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon(3);
        Assert.Equal(new object[] { 420000, 42000, "Buy 420,000 chips\nand get 42,000 more" }, new object[] { shipped.value, shipped.additional_value, shipped.desc });
        Assert.Null(Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon(999));
    }
}
