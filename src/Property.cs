/// <summary>
/// A value holder (Gift.IsSelected, RoomDataCenter's state, timer position and action).
/// </summary>
public class Property<T>
{
    public T Value;
}

public class PropertyBool : Property<bool>
{
}
