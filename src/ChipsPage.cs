/*
 * Fills the chips store list once the StoreMoney prefab has loaded asynchronously from the store
 * bundle. An optional Fortumo cell comes first, then one PayPal cell for each entry of
 * PaypalProductIds.paypalChips. Each cell receives its pay method, position, product id, icon
 * material and pay-method material, and the first and last cells get flags. The loaded bundle is
 * then registered against this page's game object with AssetReferenceManager.
 */
using UnityEngine;

public class ChipsPage : MonoBehaviour
{
    public GameObject content;

    GameObject cellPrefs;

    public Material[] storeMaterialList_chip;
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

                        // The Fortumo cell is added only when the store is not set to show the
                        // separate payment-type page, and it is parented before the PayPal cells.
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
        string[] paypalChips = PaypalProductIds.paypalChips;
        for (int i = 0; i < paypalChips.Length; i++)
        {
            GameObject cellObj = Instantiate(cellPrefs) as GameObject;
            cellObj.transform.SetParent(content.transform, false);
            ChipCellFortumo cell = cellObj.GetComponent<ChipCellFortumo>();
            cell.payMethod = PayMethod.paypal;
            cell.index = i;
            // Display order is remapped so the third product leads: i values 0, 1, 2, 3, 4 and 5
            // map to posIndex 2, 0, 1, 3, 4 and 5. posIndex then picks the id, amounts, price and
            // icon.
            if (i == 0)
                cell.posIndex = 2;
            else if (i <= 2)
                cell.posIndex = i - 1;
            else
                cell.posIndex = i;
            cell.productId = PaypalProductIds.paypalChips[cell.posIndex];
            cell.isChip = true;
            if (i == 0)
            {
                cell.ShowFlag(0);
            }
            else if (i == paypalChips.Length - 1)
            {
                cell.ShowFlag(1);
            }

            cell.SetSprite(storeMaterialList_chip[cell.posIndex]);

            cell.SetPayMethodSprite(payMethodMaterial[1]);
        }
    }
    void ShowFortumoPay()
    {
        GameObject cellObj = Instantiate(cellPrefs) as GameObject;
        cellObj.transform.SetParent(content.transform, false);
        ChipCellFortumo cell = cellObj.GetComponent<ChipCellFortumo>();
        cell.payMethod = PayMethod.fortumo;
        cell.isChip = true;
        // Fortumo uses the last chip material and payMethodMaterial[0], while PayPal cells use
        // payMethodMaterial[1]; both inspector arrays must be long enough for these indexes.
        cell.SetSprite(storeMaterialList_chip[storeMaterialList_chip.Length - 1]);
        cell.SetPayMethodSprite(payMethodMaterial[0]);
    }
}
