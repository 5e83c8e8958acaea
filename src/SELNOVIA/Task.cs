namespace SELNOVIA
{
    /// <summary>
    /// A task of Txt/Task.json: it counts the TaskArgs whose id is argsID up to needAmount, then pays gold.
    /// </summary>
    public class Task
    {
        public string taskID;
        public string taskName;
        public string argsID;
        public int needAmount;
        public int nowAmount;
        public int gold;
    }

    /// <summary>
    /// What happened (id) and how many or how much (amount).
    /// </summary>
    public class TaskArgs
    {
        public string id;
        public int amount;
    }

    /// <summary>
    /// The current run's counts, reported to the tasks on the result screen.
    /// </summary>
    [System.Serializable]
    public class TaskPlan
    {
        public int KillSum;
        public int NowDouble;
        public int NowGoldSum;
        public int NowSrouce;
    }
}
