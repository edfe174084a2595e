using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One banner at a time: a new text replaces the one shown.
/// </summary>
public class BannerManager
{
    private Text banner;

    public void ShowNormalBannerText(string text)
    {
        if (!banner)
        {
            banner = new GameObject("NormalBanner", typeof(Text)).GetComponent<Text>();
        }
        banner.text = text;
    }
}
