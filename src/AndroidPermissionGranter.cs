/*
 * Receives permission-request outcomes through one-string handlers and decides how login goes on.
 * Granted, denied and permanently denied results all go on to tourist login. A rationale result
 * shows a one-button dialog whose button asks for the same permission again. A permanently denied
 * result also shows a two-button dialog whose right button opens the app's details settings.
 */
using UnityEngine;
public class AndroidPermissionGranter : MonoBehaviour
{
    public void OnGranter(string permission)
    {
        Log.PrintLog("------------------OnGranter" + permission, LogChannel.IAP);
        MonoBehaviorSingleton<LoginManager>.Instance.TouristLogin();
    }

    public void OnDenied(string permission)
    {
        Log.PrintLog("------------------OnDenied" + permission, LogChannel.IAP);
        MonoBehaviorSingleton<LoginManager>.Instance.TouristLogin();
       
    }

    public void OnRationale(string permission)
    {
        Log.PrintLog("------------------OnRationale" + permission, LogChannel.IAP);
        Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(LocalizeString.LocalizeStringKey("android_permission_rationale"), string.Empty, false,
            PopupType.AndroidPermissionRationale, PopupInfo.DimissType.kDimissTypeButton,
            delegate (string tag, ButtonIndex index)
            {
                // The permission named in the callback is requested again through the plugin.
                Singleton<AndroidIAP>.Instance.RequestPermission(permission);
            });
    }

    public void OnDeniedNeverAsk(string permission)
    {
        Log.PrintLog("------------------OnDeniedNeverAsk" + permission, LogChannel.IAP);
        MonoBehaviorSingleton<LoginManager>.Instance.TouristLogin();
        string cancelString = LocalizeString.LocalizeStringKey("dialog_cancel");
        string okString = LocalizeString.LocalizeStringKey("OK");

        Singleton<BoxMangager>.Instance.CreateConfirmBox(
            LocalizeString.LocalizeStringKey("android_permission_rationale"), null, cancelString, okString, false,
            PopupType.AndroidPermissionRationale, delegate (string tag, ButtonIndex index)
            {
                // Only the right button opens the app settings; the other button does nothing
                // further here.
                if (index == ButtonIndex.Right)
                {
                    Singleton<AndroidIAP>.Instance.GotoAppDetailsSetting();
                }
            });
    }
}
