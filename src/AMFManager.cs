using UnityEngine;

public class AMFManager : MonoBehaviorSingleton<AMFManager>
{
    public AMFConnection ac = new AMFConnection();

    public override void Init()
    {
    }

    /// <summary>
    /// No AMF service is reached in this client: the cancel is only logged.
    /// </summary>
    public void CancelIOSPush()
    {
        Log.PrintLog("CancelIOSPush " + ac.Gateway, LogChannel.Gcm);
        MonoBehaviorSingleton<TaskManager>.Instance.TaskCompleted(TaskName.CancelPush);
    }
}

public class AMFConnection
{
    public string Gateway;
}
