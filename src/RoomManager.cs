/// <summary>
/// Holds the game-begin and pop-player handlers, and whether the enter-room command was sent.
/// </summary>
public class RoomManager : Singleton<RoomManager>
{
    public delegate void GameBegin(GameBeginInfo info);
    public delegate void PopPlayer(PopPlayersInfo info);

    public GameBegin gameBeginHandler;
    public PopPlayer popPlayerHandler;
    public bool isSendEnterRoomCmd;
}
