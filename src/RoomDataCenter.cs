/*
 * Keeps the current room's state, timer position, action values, seated players and big blind in
 * one shared instance.
 */
using System.Collections.Generic;

public class RoomDataCenter : Singleton<RoomDataCenter>
{
    public Property<byte> state = new Property<byte>();
    public Property<byte> timerPosition = new Property<byte>();
    public Property<Model.ActionValueInfo> action = new Property<Model.ActionValueInfo> { Value = new Model.ActionValueInfo() };
    public RoomPlayers players = new RoomPlayers();
    public BlindInfo blind = new BlindInfo();
}

public class RoomPlayers : List<PlayerStatusInfo>
{
    public PlayerStatusInfo GetPlayerStatusInfo(uint userId)
    {
        // Find gives the first player with that id, or null when none has it.
        return Find(p => p.userId == userId);
    }

    public PlayerStatusInfo GetPlayerStatusInfo(byte seat)
    {
        // As with the id lookup, an empty seat gives null.
        return Find(p => p.seatNo == seat);
    }
}

public class BlindInfo
{
    public uint bigBlind;
}
