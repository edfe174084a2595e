/*
 * Hosts the version-selection popup: the static methods queue it and build it from an asset
 * bundle, and the view remembers whichever cell the accounts manager's playerSelectVersionHandler
 * last reported as selected. OK hands that cell's UUID or Facebook item to the accounts manager,
 * marks the selection as made and removes the popup. If the view is destroyed before a selection
 * is made, the running task is force-cancelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IOSSelectVersionLoginView : MonoBehaviour
{
	[SerializeField]
	private GameObject selectVersionView;

	private IOSSelectVersionLoginCell selectCell;

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text tips;

	private void Start()
	{
		title.text = LocalizeString.LocalizeStringKey("ios_accounts_select_title");
		tips.text = LocalizeString.LocalizeStringKey("ios_accounts_select_content");
		MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler += SelectCell;
	}

	public static void ShowIOSSelectVersionLoginView(PopupInfo info)
	{
		MonoBehaviorSingleton<AssetManager>.Instance.LoadAssetBundle("IOSSelectVersionLogin", "iosselectversionlogin", null, delegate(AssetLoadRequest requester)
		{
			if (requester != null)
			{
				GameObject viewObj = Instantiate(requester.GetObject("IOSSelectVersionLogin")) as GameObject;
				MonoBehaviorSingleton<PopupsManager>.Instance.Add(viewObj, info);
				// The flag starts false each time the popup is shown; only OK sets it true, and
				// OnDestroy checks it.
				MonoBehaviorSingleton<IOSAcountsManager>.Instance.isPlayerSelectVersion = false;
				MonoBehaviorSingleton<AssetReferenceManager>.Instance.AddAssetReference("iosselectversionlogin", viewObj);
			}
		});
	}

	public static void ShowIOSSelectVersionLogin()
	{
		PopupInfo popupInfo = new PopupInfo();
		popupInfo.type = PopupType.IOSSelectVersionLogin;
		popupInfo.ResetApplyScenes_OnlyInLogin();
		MonoBehaviorSingleton<PopupsManager>.Instance.Add(popupInfo);
	}

	private void SelectCell(IOSSelectVersionLoginCell cell)
	{
		selectCell = cell;
	}

	public void OK()
	{
		// Without a selected cell the button does nothing and the popup stays open.
		if (selectCell != null)
		{
			MonoBehaviorSingleton<IOSAcountsManager>.Instance.isNeedPopupSelectVersionView_FB = false;
			MonoBehaviorSingleton<IOSAcountsManager>.Instance.isNeedPopupSelectVersionView_TU = false;
			// Set before the popup is removed so that OnDestroy sees a made choice and leaves the
			// task running.
			MonoBehaviorSingleton<IOSAcountsManager>.Instance.isPlayerSelectVersion = true;
			if (!selectCell.isFb)
			{
				MonoBehaviorSingleton<IOSAcountsManager>.Instance.SelectVersion(selectCell.item);
			}
			else
			{
				MonoBehaviorSingleton<IOSAcountsManager>.Instance.SelectFBLoginVersion(Singleton<Player>.Instance.FacebookId, selectCell.fbItem);
			}
			MonoBehaviorSingleton<PopupsManager>.Instance.Remove(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (!MonoBehaviorSingleton<IOSAcountsManager>.Instance.isPlayerSelectVersion)
		{
			MonoBehaviorSingleton<TaskManager>.Instance.ForceCancelTask();
		}
		MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler -= SelectCell;
	}
}
