using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One banner at a time: a new text replaces the one shown.
/// </summary>
public class BannerManager
{
    private GameObject banner;

    public void ShowNormalBannerText(string text)
    {
        if (banner)
        {
            Object.Destroy(banner);
        }
        banner = new GameObject("NormalBanner", typeof(Text));
        banner.GetComponent<Text>().text = text;
    }
}
