/*
 * Hall debug hooks built on Screenshooter's ShowBanner and ShowBox. Tips 1 to 8 pass a banner key
 * with up to five extra values, and tips 12 to 14, 16 and 17 pass a box key. The tips that take a
 * panel do nothing.
 */
using UnityEngine;

/// <summary>
/// Hall debug hooks: each tip shows one of the hall's banners or boxes. Tips 9 to 11 and 15 would
/// place views under the panel that this client does not have.
/// </summary>
public class HallScreenshooter:Screenshooter
{
    //-----------------------------------------------------------------------
    public void ShowTip1()
    {
        // No extra values: all five stay null.
        ShowBanner("chips_send_success", null, null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip2()
    {
        // The only tip that passes two extra values, "3" then "1"; the other three stay null.
        ShowBanner("give_chips_error", "3", "1", null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip3()
    {
        ShowBanner("give_chips_limit_sender", null, null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip4()
    {
        ShowBanner("givemoney_err_player_cannot_accept", null, null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip5()
    {
        // Passes "5" as its one extra value.
        ShowBanner("maintain_info", "5", null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip6()
    {
        // Same key that tip 13 shows as a box.
        ShowBanner("buy_success", null, null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip7()
    {
        ShowBanner("buy_chip_error", null, null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip8()
    {
        // The extra value is already comma-grouped text, as NumberFormatter.ValueToStringAddComma
        // would give for 5000.
        ShowBanner("fb_first_login_award_tip", "5,000", null, null, null, null);
    }

    //-----------------------------------------------------------------------
    public void ShowTip9(GameObject panel)
    {
    }

    //-----------------------------------------------------------------------
    public void ShowTip10(GameObject panel)
    {
    }

    //-----------------------------------------------------------------------
    public void ShowTip11(GameObject panel)
    {
    }

    //-----------------------------------------------------------------------
    public void ShowTip12()
    {
        // Same box call as tips 13, 14, 16 and 17, differing only by key.
        ShowBox("data_error");
    }

    //-----------------------------------------------------------------------
    public void ShowTip13()
    {
        // Reuses the buy_success key that tip 6 shows as a banner.
        ShowBox("buy_success");
    }

    //-----------------------------------------------------------------------
    public void ShowTip14()
    {
        ShowBox("tourist_account_reminde");
    }

    //-----------------------------------------------------------------------
    public void ShowTip15(Transform panel)
    {
    }

    //-----------------------------------------------------------------------
    public void ShowTip16()
    {
        ShowBox("android_permission_rationale");
    }

    //-----------------------------------------------------------------------
    public void ShowTip17()
    {
        ShowBox("login_fb_tip");
    }
}
