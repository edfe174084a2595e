/*
 * Builds confirmation popups. CreateBox makes a GameObject holding a ConfirmationBox named after
 * the popup type, fills in the text and title, and registers it with PopupsManager. The public
 * methods then add either one OK button or a cancel/ok pair.
 */
using UnityEngine;

public class BoxMangager
{
    public void CreateConfirmBoxOneOkButton(string text, string title, bool showClose, PopupType type, ConfirmationBox.TouchBoxButton callback)
    {
        // Uses kDimissTypeButton as the dismissal type.
        CreateConfirmBoxOneOkButton(text, title, showClose, type, PopupInfo.DimissType.kDimissTypeButton, callback);
    }

    public void CreateConfirmBoxOneOkButton(string text, string title, bool showClose, PopupType type, PopupInfo.DimissType dimissType, ConfirmationBox.TouchBoxButton callback)
    {
        // The OK label comes from LocalizeString, which gives string.Empty for an unknown key; the
        // button reports ButtonIndex.Right.
        CreateBox(text, title, type, dimissType, callback).AddButton("OkButton", LocalizeString.LocalizeStringKey("OK"), ButtonIndex.Right);
    }

    public void CreateConfirmBox(string text, string title, string cancelText, string okText, bool showClose, PopupType type, ConfirmationBox.TouchBoxButton callback)
    {
        // The cancel button reports Left to the callback and the ok button reports Right.
        ConfirmationBox box = CreateBox(text, title, type, PopupInfo.DimissType.kDimissTypeButton, callback);
        box.AddButton("LeftButton", cancelText, ButtonIndex.Left);
        box.AddButton("RightButton", okText, ButtonIndex.Right);
    }

    private ConfirmationBox CreateBox(string text, string title, PopupType type, PopupInfo.DimissType dimissType, ConfirmationBox.TouchBoxButton callback)
    {
        // type.ToString() is both the object's name and the tag that the callback later receives.
        GameObject obj = new GameObject(type.ToString());
        ConfirmationBox box = obj.AddComponent<ConfirmationBox>();
        box.Init(text, title, type.ToString(), callback);
        PopupInfo info = new PopupInfo();
        info.type = type;
        info.dimissType = dimissType;
        MonoBehaviorSingleton<PopupsManager>.Instance.Add(obj, info);
        return box;
    }
}
