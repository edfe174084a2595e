/*
 * A shared hub of delegates that room code assigns; the Send methods call a handler only when one
 * is set.
 */
using UnityEngine;

public class RoomEventSystem : Singleton<RoomEventSystem>
{
    public delegate void ReloadRoom();
    public delegate void Settlement(Model.SettlementInfo info);
    public delegate ulong PlayerBetValueOnTable(byte seat);
    public delegate void SendChipToPlayer(Model.SendChipInfo info);

    public ReloadRoom reloadRoomHandler;
    public Settlement settlementHandler;
    // Answered by the room view: the bet lying on the table in front of the seat.
    public PlayerBetValueOnTable playerBetValueOnTableHandler;
    public SendChipToPlayer sendChipToPlayerHandler;

    public ulong SendPlayerBetValueOnTableEvent(byte seat)
    {
        if (playerBetValueOnTableHandler != null)
        {
            return playerBetValueOnTableHandler(seat);
        }
        // With no handler set, the bet on the table counts as 0.
        return 0;
    }

    public void SendSendChipToPlayerEvent(Model.SendChipInfo info)
    {
        // With no handler set, the event is dropped.
        if (sendChipToPlayerHandler != null)
        {
            sendChipToPlayerHandler(info);
        }
    }

    public void ChangeServer()
    {
        // A server change only writes a log line here.
        Debug.Log("RoomEventSystem.ChangeServer");
    }
}
