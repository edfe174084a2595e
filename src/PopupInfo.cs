public class PopupInfo
{
    public enum DimissType
    {
        kDimissTypeButton
    }

    public PopupType type;

    public DimissType dimissType;

    /// <summary>
    /// PopupsManager opens a popup at once in the scene that asks for it, so there is no list of
    /// scenes to narrow.
    /// </summary>
    public void ResetApplyScenes_OnlyInLogin()
    {
    }
}
