/// <summary>
/// A player's user id, seat number and bankroll, looked up by id or seat in RoomPlayers.
/// </summary>
public class PlayerStatusInfo
{
    public uint userId;
    public byte seatNo;
    public uint BankRoll;
}
