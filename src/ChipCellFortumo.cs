/*
 * Drives one purchase cell of the store list, for chips or coins, paid either through PayPal
 * product ids or the Fortumo method. Its page sets payMethod, isChip, posIndex, index and
 * productId right after instantiating it. Init fills the old, new and points texts from the
 * parallel PaypalProductIds arrays for PayPal cells, sets the price label and hooks the buy
 * button. A coupon badge is kept current through the RechargeCouponManager event, which Init
 * subscribes and OnDestroy removes. A click buys through AndroidIAP unless the price is unresolved
 * or a recharge is in progress.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class ChipCellFortumo : BaseView
{
    [HideInInspector]
    public string productId;

    [HideInInspector]
    public int index;

    [HideInInspector]
    public int posIndex;

    [HideInInspector]
    public bool isChip;

    public Button buyBtn;

    public Image iconSprite;

    public Image activeFlag;

    public Image payMethodImage;

    public Text priceText;

    public Text oldChipText;

    public Text newChipText;

    private GameObject effect;

    private float playSpeed;

    [HideInInspector]
    public PayMethod payMethod;

    [SerializeField]
    private Text pointsText;
    [SerializeField]
    private GameObject coupon;
    private const string flagAssetName = "specialimg";    
    
    private string flagSellerBundleName = "shop_best_seller";

    private string flagDealBundleName = "shop_best_deal";

    protected override void Init()
    {
        // OnDestroy removes this same handler, so the two must stay paired or a destroyed cell
        // stays subscribed to coupon updates.
        Singleton<RechargeCouponManager>.Instance.UpdateCouponView += UpdateCouponView;
        // Fortumo cells skip the amount texts and only get the price label and the coupon check
        // below.
        if (payMethod == PayMethod.paypal)
        {
            if (isChip)
            {
                ulong delAmount = PaypalProductIds.deleChipsAmounts[posIndex];
                ulong amount = PaypalProductIds.chipsAmounts[posIndex];
                // Equal old and new amounts hide the old text. posIndex 0 has 80000 in both chip
                // arrays, so nothing is shown; posIndex 1 shows 400000 as old next to 420000 new.
                if (delAmount == amount)
                {
                    oldChipText.gameObject.SetActive(false);
                }
                else
                {
                    oldChipText.text = NumberFormatter.ValueToStringAddCommaMoney(delAmount, isChip);
                }

                // Points are the chip amount divided by 8000 with integer division, so 420000
                // chips give 52 points.
                pointsText.text = string.Format(LocalizeString.LocalizeStringKey("vipMenbership_xPoints"), NumberFormatter.ValueToStringAddComma(amount / 8000));
                if (PaypalProductIds.chipsAmounts.Length >= index)
                    newChipText.text = NumberFormatter.ValueToStringAddCommaMoney(amount, isChip);


            }
            else
            {
                ulong delAmount = PaypalProductIds.deleCoinsAmounts[posIndex];
                ulong amount = PaypalProductIds.coinsAmounts[posIndex];
                if (delAmount == amount)
                {
                    oldChipText.gameObject.SetActive(false);
                }
                else
                {
                    oldChipText.text = NumberFormatter.ValueToStringAddCommaMoney(delAmount, isChip);
                }
                // Coin cells earn two points per coin, so 27 coins give 54 points.
                pointsText.text = string.Format(LocalizeString.LocalizeStringKey("vipMenbership_xPoints"), NumberFormatter.ValueToStringAddComma(amount * 2));
                if (PaypalProductIds.coinsAmounts.Length >= index)
                    newChipText.text = NumberFormatter.ValueToStringAddCommaMoney(amount, isChip);

            }
            // The DeleteLine component is added whether or not the old text is still visible.
            oldChipText.gameObject.AddComponent<DeleteLine>();
        }

        RefreshCellPrice();
        buyBtn.onClick.AddListener(Recharge);

        UpdateCouponView();
    }

    /// <summary>
    /// Only chip cells show a coupon. It takes the chip amount at posIndex from ProductIds and
    /// scans every held coupon whose RechargeCouponXml value equals that amount, keeping the
    /// largest additional_value. Missing coupon data, or no match, hides the badge.
    /// </summary>
    private void UpdateCouponView()
    {
        if (!isChip)
        {
            return;
        }

        ulong value = ProductIds.chipsAmounts[posIndex];

        Model.RechargeCouponData data = Singleton<RechargeCouponManager>.Instance.rechargeCouponData;
        if (data == null)
        {
            DismissCouponView();
            return;
        }

        bool haveCoupon = false;
        int maxAdditionalValue = 0;
        var infos = data.infos;
        for (int i = 0; i < infos.Count; i++)
        {
            var info = infos[i];
            XMLConfig.RechargeCouponXml xml = Singleton<XMLResourceConfig>.Instance.FindRechargeCoupon((int)info.couponTId);
            if (xml != null && xml.value == (int)value)
            {
                if (maxAdditionalValue < xml.additional_value)
                {
                    maxAdditionalValue = xml.additional_value;
                }
                haveCoupon = true;
            }
        }

        if (haveCoupon)
        {
            // The badge shows the bonus as a share of the base amount. A value of 420000 with a
            // best bonus of 84000 gives ratio 0.2, which ValueToStringWithPercent formats and a
            // plus sign prefixes.
            float ratio = (float)maxAdditionalValue / (float)value;
            var couponStr = "+" + NumberFormatter.ValueToStringWithPercent(ratio);
            ShowCouponView(couponStr);
        }
        else
        {
            DismissCouponView();
        }


    }

    void ShowCouponView(string value)
    {
        if (coupon != null)
        {
            coupon.SetActive(true);
            // Needs a child named Text under the coupon object; if it is missing, FindChild
            // returns null and GetComponent throws.
            coupon.transform.FindChild("Text").GetComponent<Text>().text = value;
        }
    }

    void DismissCouponView()
    {
        if (coupon != null)
        {
            coupon.SetActive(false);
        }
    }

    public void ClickCoupon()
    {
        Singleton<PackageManager>.Instance.ShowPackageView();
    }

    /// <summary>
    /// Replaces the price label only when the reported product id matches this cell's id; other ids
    /// are ignored.
    /// </summary>
    public void RecvProductPrice(string productId, string price)
    {
        if (productId == this.productId)
        {
            priceText.text = price;
        }
    }

    /// <summary>
    /// Index 0 loads the best-seller image and index 1 the best-deal image; any other index still
    /// shows the flag without loading a texture.
    /// </summary>
    public void ShowFlag(int index)
    {
        if (index == 0)
        {
            GameObjectUtility.LoadImgTextures(activeFlag, flagSellerBundleName, flagAssetName, this, true);
        }
        else if (index == 1)
        {
            GameObjectUtility.LoadImgTextures(activeFlag, flagDealBundleName, flagAssetName, this, true);
        }

        activeFlag.gameObject.SetActive(true);
    }

    public void SetSprite(Sprite sprite)
    {
        iconSprite.gameObject.SetActive(true);
        iconSprite.sprite = sprite;
    }

    public void SetSprite(Material material)
    {
        iconSprite.gameObject.SetActive(true);
        iconSprite.material = material;
    }

    public void SetPayMethodSprite(Material material)
    {
        payMethodImage.material = material;
    }

    public void RefreshCellPrice()
    {
        if (payMethod == PayMethod.paypal)
        {
            // PayPal prices come from the fixed price table by posIndex, so posIndex 2 shows $
            // 9.99; other methods show a localized label instead.
            priceText.text = "$ " + PaypalProductIds.productPrices[posIndex];
        }
        else
        {
            priceText.text = LocalizeString.LocalizeStringKey("pay_by_fortumo");
        }
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Recharge()
    {
        // A price label of ?? blocks the click, so no purchase starts until a price has been set.
        if (priceText.text == "??")
        {
            return;
        }

        // While StoreManager reports a recharge in progress, the click shows an error tip instead
        // of starting another purchase.
        if (!Singleton<StoreManager>.Instance.isRechargeState)
        {
            Purchase();
        }
        else
        {
            NormalTipMessage.ShowNormalTipMessage(LocalizeString.LocalizeStringKey("buy_chip_error"),false);
        }
    }

    void Purchase()
    {
        Singleton<AndroidIAP>.Instance.Purchase(productId);
    }

    void OnDestroy()
    {
        Singleton<RechargeCouponManager>.Instance.UpdateCouponView -= UpdateCouponView;
    }

    void LogInitiatedCheckoutEvent()
    {
        string type = "Chips";
        if (!isChip)
        {
            type = "Coins";
        }
        // The price string is parsed as a double; if the conversion throws, the event is still
        // logged with price 0.
        double price = 0d;
        try
        {
            price = System.Convert.ToDouble(PaypalProductIds.productPrices[posIndex]);
        }
        catch (Exception)
        {

        }
        FBEvent.LogInitiatedCheckoutEvent(productId, type, 1, true, "USD", price);
    }

}
