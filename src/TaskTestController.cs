using SELNOVIA;

/// <summary>
/// Reports a finished run's counts to the tasks (the result screen's Continue), then clears them.
/// </summary>
public class TaskTestController : SignInstance<TaskTestController>
{
    public void UpdateTask()
    {
        TaskPlan plan = DataManager.Instance.taskeData;
        TaskManager.Instance.CheackTask(new TaskArgs { id = "Kill", amount = plan.KillSum });
        TaskManager.Instance.CheackTask(new TaskArgs { id = "Double", amount = plan.NowDouble });
        TaskManager.Instance.CheackTask(new TaskArgs { id = "Money", amount = plan.NowGoldSum * ConfigManager.GoldValue });
        TaskManager.Instance.CheackTask(new TaskArgs { id = "Score", amount = plan.NowSrouce });
        DataManager.Instance.Init();
    }
}
