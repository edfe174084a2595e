/// <summary>
/// A unit of work with a name, a progress percent and the task it waits for; ExecuteTaskContents
/// runs it.
/// </summary>
public abstract class Task
{
    public TaskName taskName;
    public uint percent;
    public TaskName preTaskName;

    public void InitTask(TaskName taskName, uint percent, TaskName preTaskName)
    {
        this.taskName = taskName;
        this.percent = percent;
        this.preTaskName = preTaskName;
    }

    public abstract void ExecuteTaskContents();
}
