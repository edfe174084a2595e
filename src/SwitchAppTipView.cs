/*
 * Popup that invites the player to open or download the other app. ShowSwitchAppTip decides
 * whether to queue it with PopupsManager. ShowSwitchAppTipView loads and instantiates its prefab
 * from an asset bundle, fills it from SwitchApp's current result and records the display time in
 * PlayerPrefs. OnDestroy unloads that bundle, and the buttons remove the popup and either jump to
 * the other app or simply continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchAppTipView : MonoBehaviour
{
    static string assetbundleName = "newversionhint";
    static string assetName = "SwitchAppTipView";

    [SerializeField]
    private GameObject forceDownloadButtonGroup;

    [SerializeField]
    private GameObject continueButtonGroup;

    [SerializeField]
    private Text tipContent;

    [SerializeField]
    private Text tipContent_force;

    [SerializeField]
    private Text downloadBtnText;

    [SerializeField]
    private Text downloadBtnText2;

    [SerializeField]
    private Text continueBtnText;

    SwitchAppConfigResult result;
    void Awake()
    {
    }

    void Start()
    {
    }

    public void ResetStatus(SwitchAppConfigResult result)
    {
        if (result == null)
        {
            Log.PrintLogWarring("result is null");
            return;
        }
        this.result = result;
        // displayBackOld picks the button group: true shows the continue group and false the force
        // download group, so exactly one of the two is active.
        forceDownloadButtonGroup.SetActive(!result.displayBackOld);
        continueButtonGroup.SetActive(result.displayBackOld);
        downloadBtnText.text=LocalizeString.LocalizeStringKey("download_btn");
		downloadBtnText2.text = LocalizeString.LocalizeStringKey("download_btn");
        continueBtnText.text = LocalizeString.LocalizeStringKey("continue_btn");

        // Without a server message, the text depends on CanOpenApp: an open prompt with open
        // buttons when the app is present, and a download prompt with download buttons otherwise.
        // A server message replaces both texts and keeps the download label.
        if (string.IsNullOrEmpty(result.message))
        {
            tipContent.text = LocalizeString.LocalizeStringKey("tip_content_openApp");
            tipContent_force.text = LocalizeString.LocalizeStringKey("tip_content_openApp");
            if (MonoBehaviorSingleton<SwitchApp>.Instance.CanOpenApp)
            {
                downloadBtnText.text = LocalizeString.LocalizeStringKey("open_btn");
				downloadBtnText2.text = LocalizeString.LocalizeStringKey("open_btn");
            }
            else
            {
                tipContent.text = LocalizeString.LocalizeStringKey("tip_content_downloadApp");
                tipContent_force.text = LocalizeString.LocalizeStringKey("tip_content_downloadApp");
            }
        }
        else
        {
            tipContent.text = result.message;
            tipContent_force.text = result.message;
        }
    }

	public void Download()
	{
		// Removes the popup before AutoJump, whose open and download paths end the app.
		MonoBehaviorSingleton<PopupsManager>.Instance.Remove(this.gameObject);
		MonoBehaviorSingleton<SwitchApp>.Instance.AutoJump();
	}

	public void ContinueOld()
	{
		MonoBehaviorSingleton<PopupsManager>.Instance.Remove(this.gameObject);
	}

    void OnDestroy()
    {
        if (MonoBehaviorSingleton<AssetManager>.Instance != null)
        {
            // Unloads the bundle only while an AssetManager instance still exists.
            MonoBehaviorSingleton<AssetManager>.Instance.Unload(assetbundleName);
        }
    }

    public static void ShowSwitchAppTip(bool forceSwitch)
    {
        long lastDisplayTime = 0;
        // A missing or unparsable saved value leaves lastDisplayTime at 0, so the interval counts
        // as elapsed.
        long.TryParse(PlayerPrefs.GetString(SwitchAppConfigResult.key), out lastDisplayTime);

        // Unforced tips wait displayInterval after the last showing. A saved time of 1000, a
        // current time of 50000 and an interval of 86400 give 49000, so nothing is queued.
        if (ApplicationManager.GetTimeStamp() - lastDisplayTime <= MonoBehaviorSingleton<SwitchApp>.Instance.result.displayInterval && !forceSwitch)
        {
            return;
        }

        PopupInfo info = new PopupInfo();
        info.type = PopupType.SwitchAppTip;
        info.dimissType = PopupInfo.DimissType.kDimissTypeButton;
        MonoBehaviorSingleton<PopupsManager>.Instance.Add(info);
    }

    /// <summary>
    /// Shows the switch app tip view.
    /// </summary>
    /// <param name="info">Info.</param>
    public static void ShowSwitchAppTipView(PopupInfo info)
    {
        // The display time is saved only when the prefab actually loads, so a failed load lets the
        // next call try again.
        MonoBehaviorSingleton<AssetManager>.Instance.LoadAssetBundle(assetName, assetbundleName, null, (AssetLoadRequest requester) =>
        {
            if (requester != null)
            {
                Object obj = requester.GetObject(assetName);
                if (obj != null)
                {
                    GameObject tipObj = Instantiate(obj) as GameObject;
                    MonoBehaviorSingleton<AssetReferenceManager>.Instance.AddAssetReference(assetbundleName, tipObj);
                    MonoBehaviorSingleton<PopupsManager>.Instance.Add(tipObj, info);
                    SwitchAppTipView tipView = tipObj.GetComponent<SwitchAppTipView>();
                    if (tipView != null)
                    {
                        tipView.ResetStatus(MonoBehaviorSingleton<SwitchApp>.Instance.result);
                    }

                    PlayerPrefs.SetString(SwitchAppConfigResult.key, ApplicationManager.GetTimeStamp().ToString());
                    PlayerPrefs.Save();
                }
            }
        });
    }
}
