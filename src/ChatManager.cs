public class ChatManager : Singleton<ChatManager>
{
    public bool isShow;
    /// <summary>
    /// The chat view was closed for the player's turn, not by the player.
    /// </summary>
    public bool isAutoClose;

    public static void ShowChatView()
    {
        Singleton<ChatManager>.Instance.isShow = true;
        Singleton<ChatManager>.Instance.isAutoClose = false;
    }

    public void CloseChatView()
    {
        if (isShow)
        {
            isShow = false;
            isAutoClose = true;
        }
    }
}
