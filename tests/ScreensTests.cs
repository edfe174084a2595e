/*
 * Checks the popup and message UI: the escape key, confirm boxes, banners and tips, and popups
 * opened by type and closed by object. It also covers loading views from asset bundles and the
 * bindings of several views. Each test starts with TestGame.Start and finds results by object name
 * through Engine and TestGame.TextOf. An Engine.Frame comes between an action and its check so
 * that destroyed objects and queued work take effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
    [Fact]
    public void EscapeClosesTheTopPopupAndQuitsWhenNoneIsOpen()
    {
        TestGame.Start();
        // A rationale message from the permission helper opens the rationale popup.
        com.unity3d.player.UnityPlayer.UnitySendMessage("AndroidPermissionGranter", "OnRationale", "storage");
        Engine.Frame();
        Assert.NotNull(Engine.Find("AndroidPermissionRationale"));

        // The first escape closes the top popup and does not quit. The second, with no popup left,
        // asks to quit.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Null(Engine.Find("AndroidPermissionRationale"));
        Assert.False(Engine.quitRequested);

        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ConfirmationBoxShowsItsTextsAndAnswersWithThePressedButton()
    {
        TestGame.Start();
        List<ButtonIndex> pressed = new List<ButtonIndex>();
        Singleton<BoxMangager>.Instance.CreateConfirmBox("Open the settings?", null, "Cancel", "OK", false, PopupType.AndroidPermissionRationale, (tag, index) => pressed.Add(index));
        Assert.Equal("Open the settings?", TestGame.TextOf("Content"));
        Assert.Equal("Cancel", TestGame.TextOf("LeftButton"));
        Assert.Equal("OK", TestGame.TextOf("RightButton"));
        // The left button (Cancel) reports ButtonIndex.Left and closes the box.
        Assert.True(Engine.Click("LeftButton"));
        Engine.Frame();
        Assert.Null(Engine.Find("AndroidPermissionRationale"));

        // The one-button box is given an empty string, yet its button reads "OK". Pressing it
        // reports ButtonIndex.Right.
        Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton("Purchase successful!", string.Empty, false, PopupType.IAPSuccessBox, (tag, index) => pressed.Add(index));
        Assert.Equal("OK", TestGame.TextOf("OkButton"));
        Assert.True(Engine.Click("OkButton"));
        Engine.Frame();
        Assert.Null(Engine.Find("IAPSuccessBox"));
        Assert.Equal(new[] { ButtonIndex.Left, ButtonIndex.Right }, pressed);
        // Remove with no popup open returns false, which shows both boxes were taken off the popup
        // stack as well as destroyed.
        Assert.False(MonoBehaviorSingleton<PopupsManager>.Instance.Remove());
    }

    [Fact]
    public void BannerAndTipShowTheLatestText()
    {
        TestGame.Start();
        Singleton<BannerManager>.Instance.ShowNormalBannerText("first");
        // The second text replaces the first rather than stacking: only one NormalBanner text
        // remains.
        Singleton<BannerManager>.Instance.ShowNormalBannerText("Chips sent!");
        NormalTipMessage.ShowNormalTipMessage("Purchase successful!", false);

        Assert.Equal(new[] { "Chips sent!" }, Engine.FindAll<Text>().FindAll(t => t.name == "NormalBanner").ConvertAll(t => t.text));
        Assert.Equal("Purchase successful!", TestGame.TextOf("NormalTipMessage"));
    }

    [Fact]
    public void PopupsOpenByTypeAndCloseByObject()
    {
        TestGame.Start();
        MonoBehaviorSingleton<SwitchApp>.Instance.result = new SwitchAppConfigResult();
        MonoBehaviorSingleton<SwitchApp>.Instance.result.message = "Try the new app!";
        PopupInfo info = new PopupInfo();
        info.type = PopupType.SwitchAppTip;
        // The switch tip is opened from a PopupInfo by type, and the select-version view opens
        // after it.
        MonoBehaviorSingleton<PopupsManager>.Instance.Add(info);
        IOSSelectVersionLoginView.ShowIOSSelectVersionLogin();
        Engine.Frame();

        GameObject tip = Engine.Find("SwitchAppTipView(Clone)");
        Assert.Equal("Try the new app!", TestGame.TextOf("TipContent"));
        Assert.Equal("Select version", TestGame.TextOf("Title"));

        // Removing by object closes that popup even when another one was opened later.
        MonoBehaviorSingleton<PopupsManager>.Instance.Remove(tip);
        Engine.Frame();
        Assert.Null(Engine.Find("SwitchAppTipView(Clone)"));
        // Remove without an argument closes the remaining popup and returns true.
        Assert.True(MonoBehaviorSingleton<PopupsManager>.Instance.Remove());
        Engine.Frame();
        Assert.Null(Engine.Find("IOSSelectVersionLogin(Clone)"));
    }

    [Fact]
    public void BundlesLoadTheShippedViewsAndNullForWhatIsNotThere()
    {
        TestGame.Start();
        List<AssetLoadRequest> requests = new List<AssetLoadRequest>();
        AssetManager assets = MonoBehaviorSingleton<AssetManager>.Instance;
        assets.LoadAssetBundle("StoreMoney", AssetBundleName.store.ToString(), null, requests.Add);
        assets.LoadAssetBundle("IOSSelectVersionLogin", "iosselectversionlogin", null, requests.Add);
        assets.LoadAssetBundle("SwitchAppTipView", "newversionhint", null, requests.Add);
        assets.LoadAssetBundle("Missing", "store", null, requests.Add);
        assets.LoadAssetBundle("StoreMoney", "missing", null, requests.Add);
        // A missing asset name or a missing bundle gives a null request; the three shipped views
        // load.
        Assert.Equal(new[] { false, false, false, true, true }, requests.ConvertAll(r => r == null));

        GameObject cellObj = Object.Instantiate(requests[0].GetObject("StoreMoney")) as GameObject;
        // The instance is registered as a reference of the store bundle before its component is
        // used.
        MonoBehaviorSingleton<AssetReferenceManager>.Instance.AddAssetReference("store", cellObj);
        ChipCellFortumo cell = cellObj.GetComponent<ChipCellFortumo>();
        cell.ShowFlag(0);
        Assert.True(cell.activeFlag.gameObject.activeSelf);
        Assert.NotNull(cell.activeFlag.sprite);
        Assert.Same(cellObj.transform.FindChild("BuyButton").GetComponent<Button>(), cell.buyBtn);
        Assert.NotNull(((GameObject)requests[1].GetObject("IOSSelectVersionLogin")).GetComponent<IOSSelectVersionLoginView>());
        Assert.NotNull(((GameObject)requests[2].GetObject("SwitchAppTipView")).GetComponent<SwitchAppTipView>());
    }

    [Fact]
    public void AssetTransferViewBindsCloseAndClosesThroughPopups()
    {
        TestGame.Start();
        GameObject obj = TestGame.Open("AssetTransferView", "assettransferview");
        AssetTransferView view = obj.GetComponent<AssetTransferView>();
        MonoBehaviorSingleton<PopupsManager>.Instance.Add(obj, new PopupInfo());
        Assert.NotNull(obj.transform.FindChild("ruleText"));

        Assert.True(Engine.Click("CloseButton"));
        Engine.Frame();
        // A destroyed Unity object converts to false, so true here means the close button click
        // left the view open.
        Assert.True(obj);

        view.Close();
        Engine.Frame();
        // Close destroys the view and takes it off the popup stack, since a later Remove finds
        // nothing.
        Assert.False(obj);
        Assert.False(MonoBehaviorSingleton<PopupsManager>.Instance.Remove());
    }

    [Fact]
    public void FAQCellShowsTheEntryAndHidesTheLastDivider()
    {
        TestGame.Start();
        FAQCell cell = TestGame.Open("FAQCell", "faqcell").GetComponent<FAQCell>();
        FAQData data = new FAQData();
        data.id = 3;
        data.title = "Chips";
        data.context = "How to get chips.";

        cell.RefreshCell(data, false);
        // The number title is the id followed by a dot: id 3 shows "3.".
        Assert.Equal("3.", cell.numberTitle.text);
        Assert.True(cell.line.activeSelf);
        // Passing true as the second argument hides the divider line.
        cell.RefreshCell(data, true);
        Assert.False(cell.line.activeSelf);
        // Refreshing with null data keeps the texts from the previous refresh.
        cell.RefreshCell(null, false);
        Assert.Equal(new[] { "Chips", "3.", "How to get chips." }, new[] { cell.title.text, cell.numberTitle.text, cell.context.text });
    }

    /// <summary>
    /// Subclasses Screenshooter only to reach ShowBanner with a key that has no localisation.
    /// </summary>
    private class KeyShooter : Screenshooter
    {
        public void Show(string key)
        {
            ShowBanner(key, "1", "2", null, null, null);
        }
    }

    [Fact]
    public void ScreenshotPanelShowsHallTipsAndClosesItself()
    {
        TestGame.Start();
        GameObject panel = TestGame.Open("ScreenshooterView", "screenshooterview");

        Engine.Click("Btn2");
        Assert.Equal("3 sent, 1 failed.", TestGame.TextOf("NormalBanner"));
        new KeyShooter().Show("no_such_key");
        // An unknown key is shown as the key text itself.
        Assert.Equal("no_such_key", TestGame.TextOf("NormalBanner"));
        Engine.Click("Btn12");
        Assert.Equal("Data error, please log in again.", TestGame.TextOf("Content"));
        Assert.True(Engine.Click("OkButton"));

        // The account binding button sets the binding flag and destroys the panel.
        Engine.Click("AccountBinding");
        Engine.Frame();
        Assert.True(AccountBindingManager.Instance.accountBindingScreenshootEnable);
        Assert.False(panel);

        panel = TestGame.Open("ScreenshooterView", "screenshooterview");
        Engine.Click("Close");
        Engine.Frame();
        Assert.False(panel);
    }
}
