/*
 * A task of kind CancelPush; executing it asks AMFManager to cancel iOS push notifications.
 */
using UnityEngine;

public class CancelPushTask : Task
{
    public CancelPushTask(uint percent, TaskName preTaskName = TaskName.Null)
    {
        InitTask(TaskName.CancelPush, percent, preTaskName);
    }

    public override void ExecuteTaskContents()
    {
        MonoBehaviorSingleton<AMFManager>.Instance.CancelIOSPush();
    }
}
