/*
 * Shared completion and claim behavior for daily tasks: on first achievement it logs analytics and
 * bumps TaskManager's completion counter, and on claim it logs, removes the task from TaskManager
 * by id, then unregisters listeners through TaskBase.
 */
using UnityEngine;
using Jalsarix;

public class DailyTaskBase : TaskBase
{
    protected override void Achieve()
    {
        // Logging and the counter run only on the first achievement, while base.Achieve below runs
        // regardless.
        if (!isAchieve)
        {
            Singleton<EventLogger>.Instance.LogEventTotal("complete_daily_task", "total", curConfig.id.ToString(), true);
            Singleton<EventLogger>.Instance.LogEventTotal("daily_challenge", "action", "complete", false);
            InstanceManager.Instance.TaskManager.completeCount++;
            // Extra events fire only when completeCount reaches exactly 1 or exactly 2.
            if (InstanceManager.Instance.TaskManager.completeCount == 1)
            {
                Singleton<EventLogger>.Instance.LogEventTotal("complete_daily_task1", "action", "complete", false);
            }
            else if (InstanceManager.Instance.TaskManager.completeCount == 2)
            {
                Singleton<EventLogger>.Instance.LogEventTotal("complete_daily_task2", "action", "complete", false);
            }

        }
        base.Achieve();
        
    }

    protected override void TaskFinished()
    {
        Singleton<EventLogger>.Instance.LogEventTotal("reward_daily_task", "total", curConfig.id.ToString(), true);
        Singleton<EventLogger>.Instance.LogEventTotal("daily_challenge", "action", "get_reward", false);
        InstanceManager.Instance.TaskManager.RemoveTask(curConfig.id);
        base.TaskFinished();
    }
}
