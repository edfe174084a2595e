/*
 * Shared helpers that pop up localized messages. ShowBanner formats a localized string with five
 * arguments into a banner. ShowBox opens a confirm box with a single OK button for a localized
 * key.
 */
using UnityEngine;

public class Screenshooter
{
    //-------------------------------------------------------------------
    protected void ShowBanner(string key, string str1, string str2, string str3, string str4, string str5)
    {
        // When the key has no localized text, the raw key is shown unformatted and the five
        // arguments are dropped.
        if (!LocalizeString.LocalizeStringKey(key).Equals(string.Empty))
        {
            Singleton<BannerManager>.Instance.ShowNormalBannerText(string.Format(LocalizeString.LocalizeStringKey(key), str1, str2, str3, str4, str5));
        }
        else
        {
            Singleton<BannerManager>.Instance.ShowNormalBannerText(key);
        }
    }

    //-------------------------------------------------------------------
    static ConfirmationBox.TouchBoxButton s_agreeAndNextBtn = (tag, index) =>
    {
    };

    //--------------------------------------------------------------------
    protected void ShowBox(string key)
    {
        // Uses an empty second text, the ScreenshooterBox popup type and the shared static
        // s_agreeAndNextBtn as the button callback.
        Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(LocalizeString.LocalizeStringKey(key), string.Empty, false, PopupType.ScreenshooterBox, s_agreeAndNextBtn);
    }
}
