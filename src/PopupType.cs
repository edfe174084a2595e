/// <summary>
/// The popup kinds; PopupsManager.Add opens only SwitchAppTip and IOSSelectVersionLogin.
/// </summary>
public enum PopupType
{
    AndroidPermissionRationale,
    IAPSuccessBox,
    IOSSelectVersionLogin,
    ScreenshooterBox,
    SwitchAppTip,
    TokenErrorBox
}
