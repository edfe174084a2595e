/*
 * Runs an optional Action as a task of kind Callback, then reports the Callback task as completed
 * to TaskManager, with or without an action.
 */
using UnityEngine;
using System;

public class CallbackTask : Task {

	Action callback;
	public CallbackTask(System.Action callback,uint percent, TaskName preTaskName = TaskName.Null)
	{
		this.callback = callback;
		InitTask(TaskName.Callback, percent, preTaskName);
	}

	public override void ExecuteTaskContents ()
	{
		if (callback != null)
			callback ();
		MonoBehaviorSingleton<TaskManager>.Instance.TaskCompleted (TaskName.Callback);
	}
}
