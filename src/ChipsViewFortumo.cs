/*
 * Toggles the chips store between a page for choosing the payment method and the PayPal chips
 * list. Start opens the method page when StoreManager is set to ShowPaymentType and opens the list
 * otherwise. Choosing PayPal moves to the list and shows a back button, and Back reverses both.
 * Choosing Fortumo starts an AndroidIAP Fortumo purchase for chips instead of switching pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipsViewFortumo : MonoBehaviour {
    public GameObject chipsMethodPage;
    public GameObject chipsPage;
    public Text payByPaypalText;
    public Text payByFortumoText;
    void Start ()
    {
        payByPaypalText.text = LocalizeString.LocalizeStringKey("pay_by");
        payByFortumoText.text = LocalizeString.LocalizeStringKey("pay_by_fortumo");
        if (Singleton<StoreManager>.Instance.fortumoPayType == Config.FortumoPaymentUiType.ShowPaymentType)
        {
            SwitchView(true);
        }
        else
        {
            SwitchView(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickBack()
	{
		SwitchView(true);
        ShowBackButton(false);
	}

	public void ClickFortumo()
	{
		Singleton<AndroidIAP>.Instance.FortumoPurchase("YOUR_FORTUMO_ANDROID_CHIPS_SERVICE_ID", "YOUR_FORTUMO_IOS_CHIPS_SERVICE_ID", "chips");
	}

	public void ClickPaypal()
	{
        SwitchView(false);
        ShowBackButton(true);
	}

	void ShowBackButton(bool isShow)
	{
		// Needs a direct child named BackButton under this object.
		transform.FindChild("BackButton").gameObject.SetActive(isShow);
	}

    void SwitchView(bool showMethodPage)
    {
        if (showMethodPage)
        {
            chipsMethodPage.SetActive(true);
            chipsPage.SetActive(false);
        }
        else
        {
            chipsMethodPage.SetActive(false);
            chipsPage.SetActive(true);
        }
    }
}
