public class SocketErrorManager : Singleton<SocketErrorManager>
{
    /// <summary>
    /// Shows the network error box; with backToLogin its OK returns to the Login scene.
    /// </summary>
    public void NetworkErrorTasks(bool backToLogin)
    {
        Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(LocalizeString.LocalizeStringKey("network_error"), string.Empty, false, PopupType.TokenErrorBox, delegate (string tag, ButtonIndex index)
        {
            if (backToLogin)
            {
                SceneLoaderManager.LoadNoTaskOnlyScene("Login");
            }
        });
    }
}
