/// <summary>
/// Reacts to a server change only by writing a log line.
/// </summary>
public class VersionController : MonoBehaviorSingleton<VersionController>
{
    public void ChangeServer()
    {
        Log.PrintLog("VersionController ChangeServer", LogChannel.ServerRouter);
    }
}
