/// <summary>
/// Carries a room's state, timer position and action values; the nested objects are created with
/// it, so none starts null.
/// </summary>
public class PlayerLoginAndEnterRoomInfo
{
    public RoomInfo roomInfo = new RoomInfo();

    public class RoomInfo
    {
        public byte state;
        public byte timerPosition;
        public Model.ActionValueInfo avInfo = new Model.ActionValueInfo();
    }
}
