/*
 * Builds the coins store list after the StoreMoney prefab arrives through a callback from the
 * store asset bundle. When fortumoPayType is anything but ShowPaymentType, a single Fortumo coin
 * cell is created first. Then every entry of PaypalProductIds.paypalCoins becomes a PayPal cell
 * with its pay method, position, product id, icon and flags set. Finally this page's game object
 * is registered as a holder of the store bundle.
 */
using UnityEngine;

public class CoinsPage : MonoBehaviour
{
    public GameObject content;

    GameObject cellPrefs;

    public Material[] storeMaterialList_coin;
    public Material[] payMethodMaterial;

    void Start()
    {
        if (cellPrefs == null)
        {
            MonoBehaviorSingleton<AssetManager>.Instance.LoadAssetBundle("StoreMoney", AssetBundleName.store.ToString(), this, (AssetLoadRequest requester) =>
            {
                if (requester != null)
                {
                    Object obj = requester.GetObject("StoreMoney");
                    if (obj != null)
                    {
                        cellPrefs = obj as GameObject;

                        // Creating the Fortumo cell before RefreshViews makes it the first child
                        // of content.
                        if (Singleton<StoreManager>.Instance.fortumoPayType != Config.FortumoPaymentUiType.ShowPaymentType)
                        {
                            ShowFortumoPay();
                        }

                        RefreshViews();

                        MonoBehaviorSingleton<AssetReferenceManager>.Instance.AddAssetReference(AssetBundleName.store.ToString(), this.gameObject);
                    }
                }
            });
        }
    }

    void Update()
    {

    }

    void RefreshViews()
    {
        string[] paypalCoins = PaypalProductIds.paypalCoins;
        for (int i = 0; i < paypalCoins.Length; i++)
        {
            GameObject cellObj = Instantiate(cellPrefs) as GameObject;
            cellObj.transform.SetParent(content.transform, false);
            ChipCellFortumo cell = cellObj.GetComponent<ChipCellFortumo>();
            cell.payMethod = PayMethod.paypal;
            cell.index = i;
            // Same reordering as the chips page. Loop index 0 shows posIndex 2, indexes 1 and 2
            // show posIndex 0 and 1, and from 3 on the index is unchanged. With six coin ids the
            // order is coins_55, coins_5, coins_27, coins_288, coins_600, coins_1212.
            if (i == 0)
                cell.posIndex = 2;
            else if (i <= 2)
                cell.posIndex = i - 1;
            else
                cell.posIndex = i;
            cell.productId = PaypalProductIds.paypalCoins[cell.posIndex];
            cell.isChip = false;
            // The first displayed cell gets the best-seller flag and the last gets the best-deal
            // flag; with a single product only flag 0 is shown.
            if (i == 0)
            {
                cell.ShowFlag(0);
            }
            else if (i == paypalCoins.Length - 1)
            {
                cell.ShowFlag(1);
            }

            cell.SetSprite(storeMaterialList_coin[cell.posIndex]);
            cell.SetPayMethodSprite(payMethodMaterial[1]);
        }

    }
    void ShowFortumoPay()
    {
        GameObject cellObj = Instantiate(cellPrefs) as GameObject;
        cellObj.transform.SetParent(content.transform, false);
        ChipCellFortumo cell = cellObj.GetComponent<ChipCellFortumo>();
        cell.payMethod = PayMethod.fortumo;
        cell.isChip = false;
        // The Fortumo cell takes the last coin material and leaves posIndex at its default.
        cell.SetSprite(storeMaterialList_coin[storeMaterialList_coin.Length - 1]);
        cell.SetPayMethodSprite(payMethodMaterial[0]);
    }
}
