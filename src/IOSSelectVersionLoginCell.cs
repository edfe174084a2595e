/*
 * Shows one entry in a reusing scroll list of app versions, backed by either a UUID item or a
 * Facebook item, and keeps one entry marked as selected. Cells subscribe to the accounts manager's
 * playerSelectVersionHandler from Awake to OnDestroy. A cell that finds itself selected raises
 * that handler with itself, so the other cells revert to the unselected sprite and the login view
 * records the choice.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class IOSSelectVersionLoginCell : ReusingScrollViewCell
{
	[SerializeField]
	private Sprite selectSp;

	[SerializeField]
	private Sprite noSelectSp;

	[SerializeField]
	private Text appName;

	private Button selectBtn;

	public UUIDItem item;

	public FBItem fbItem;

	public bool isFb;

	[SerializeField]
	private Image selectImage;

	private void Awake()
	{
		MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler += SelectCell;
	}

	private void Start()
	{
		if (appName != null && appName.font && !appName.font.name.Equals(GameObjectUtility.font.name))
		{
			appName.font = GameObjectUtility.font;
			if (appName.resizeTextForBestFit)
			{
				appName.resizeTextMaxSize = appName.fontSize;
			}
			appName.font.RequestCharactersInTexture(appName.text);
		}
	}

	private void Update()
	{
	}

	public void Refresh(UUIDItem item, UUIDItem selectItem)
	{
		// Scroll cells are reused, so an item with the same bundleId and uuid as the current one
		// skips relabelling and reselection.
		if (this.item != null && this.item.bundleId == item.bundleId && this.item.uuid == item.uuid)
		{
			return;
		}
		isFb = false;
		this.item = item;
		bool isHD = item.bundleId.Contains("HD");
		string suffix = isHD ? " HD" : string.Empty;
		appName.text = MonoBehaviorSingleton<Configs>.Instance.GetAppNameFromBundleId(item.bundleId.Replace("TEAMID0000.", string.Empty)) + suffix;
		ResetSelectImage(null, selectItem);
	}

	public void Refresh(FBItem fitem, FBItem selectItem)
	{
		if (fbItem != null && fbItem.fbAppId == fitem.fbAppId && fbItem.country == fitem.country)
		{
			return;
		}
		isFb = true;
		fbItem = fitem;
		appName.text = MonoBehaviorSingleton<Configs>.Instance.GetAppNameFromCountry(fbItem.country);
		ResetSelectImage(selectItem, null);
	}

	private void ResetSelectImage(FBItem selectFBItem, UUIDItem selectItem)
	{
		bool isSelected = false;
		if (isFb)
		{
			// With no selection passed in, the method returns before touching the sprite, so the
			// cell keeps whatever sprite it had.
			if (selectFBItem == null)
			{
				return;
			}
			if (fbItem.country == selectFBItem.country)
			{
				isSelected = true;
			}
		}
		else
		{
			if (selectItem == null)
			{
				return;
			}
			if (item.bundleId == selectItem.bundleId && item.uuid == selectItem.uuid)
			{
				isSelected = true;
			}
		}
		// The handler fires before this cell's own sprite is set; SelectCell ignores the sender,
		// so only the other cells are cleared.
		if (isSelected && MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler != null)
		{
			MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler(this);
		}
		selectImage.sprite = isSelected ? selectSp : noSelectSp;
	}

	public void SelectVersion()
	{
		// Passing the cell's own item as the selection makes the comparison match, which
		// broadcasts this cell as the chosen one.
		if (isFb)
		{
			ResetSelectImage(fbItem, null);
		}
		else
		{
			ResetSelectImage(null, item);
		}
	}

	private void SelectCell(IOSSelectVersionLoginCell cell)
	{
		if (cell != this)
		{
			selectImage.sprite = noSelectSp;
		}
	}

	private void OnDestroy()
	{
		MonoBehaviorSingleton<IOSAcountsManager>.Instance.playerSelectVersionHandler -= SelectCell;
	}
}
