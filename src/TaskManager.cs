using System.Collections.Generic;

/// <summary>
/// Runs each added task once its preTask completes (at once when it has none); tasks waiting on
/// the same one run in the order they were added.
/// </summary>
public class TaskManager : MonoBehaviorSingleton<TaskManager>
{
    private List<Task> tasks = new List<Task>();

    public override void Init()
    {
    }

    public void AddTask(Task task)
    {
        if (task.preTaskName == TaskName.Null)
        {
            task.ExecuteTaskContents();
        }
        else
        {
            tasks.Add(task);
        }
    }

    public void TaskCompleted(TaskName taskName)
    {
        foreach (Task task in tasks.FindAll(t => t.preTaskName == taskName))
        {
            // A task run before this one may have cancelled the rest.
            if (tasks.Remove(task))
            {
                task.ExecuteTaskContents();
            }
        }
    }

    public void ForceCancelTask()
    {
        tasks.Clear();
    }
}
