/// <summary>
/// Reacts to a server change only by writing a log line.
/// </summary>
public class ThaiTextFont : MonoBehaviorSingleton<ThaiTextFont>
{
    public void ServerChanged()
    {
        Log.PrintLog("ThaiTextFont ServerChanged", LogChannel.ServerRouter);
    }
}
