/// <summary>
/// Task names; Null marks a task that waits on nothing, and TaskManager runs such a task at once.
/// </summary>
public enum TaskName
{
    Null,
    Callback,
    CancelPush,
    Socket_Disconnect
}
