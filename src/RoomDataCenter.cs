using System.Collections.Generic;

public class RoomDataCenter : Singleton<RoomDataCenter>
{
    public RoomValue<byte> state = new RoomValue<byte>();
    public RoomValue<byte> timerPosition = new RoomValue<byte>();
    public RoomValue<Model.ActionValueInfo> action = new RoomValue<Model.ActionValueInfo> { Value = new Model.ActionValueInfo() };
    public RoomPlayers players = new RoomPlayers();
    public BlindInfo blind = new BlindInfo();
}

public class RoomValue<T>
{
    public T Value;
}

public class RoomPlayers : List<PlayerStatusInfo>
{
    public PlayerStatusInfo GetPlayerStatusInfo(uint userId)
    {
        return Find(p => p.userId == userId);
    }

    public PlayerStatusInfo GetPlayerStatusInfo(byte seat)
    {
        return Find(p => p.seatNo == seat);
    }
}

public class BlindInfo
{
    public uint bigBlind;
}
