public class GuessCardsManager : Singleton<GuessCardsManager>
{
    public bool isShow;
    /// <summary>
    /// The guess-cards view was hidden for the player's turn, not by the player.
    /// </summary>
    public bool isAutoHide;

    public void ShowGuessCardsView()
    {
        isShow = true;
        isAutoHide = false;
    }

    public void Hide()
    {
        if (isShow)
        {
            isShow = false;
            isAutoHide = true;
        }
    }
}
