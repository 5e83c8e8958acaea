/*
 * Keeps the list of accepted tasks and advances them as TaskArgs are reported. AcceptTask looks a
 * task up through DataManager and turns away unknown ones and ones already in the list. CheackTask
 * adds each report's amount to every unfinished task whose argsID matches, capped at needAmount,
 * and pays the task's gold when it reaches the cap. Every outcome is shown through SMSNotifiler.
 */
namespace SELNOVIA
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The accepted tasks: counts reported TaskArgs toward them and pays a finished task's gold.
    /// </summary>
    public class TaskManager : MonoSingletions<TaskManager>
    {
        private List<Task> m_Tasks = new List<Task>();

        public void AcceptTask(string id)
        {
            Task task = MonoSingletions<DataManager>.Instance.GetTaskByID(id);
            if (task == null)
            {
                SMSNotifiler.Instance.Show("No task " + id);
            }
            else if (m_Tasks.Contains(task))
            {
                SMSNotifiler.Instance.Show("Task " + id + " already accepted");
            }
            else
            {
                m_Tasks.Add(task);
                SMSNotifiler.Instance.Show("Accepted " + id + ": " + task.taskName);
            }
        }

        public void CheackTask(TaskArgs args)
        {
            foreach (Task task in m_Tasks)
            {
                // A task at its cap is skipped from then on, so its gold is paid only by the
                // report that completes it.
                if (task.argsID != args.id || task.nowAmount >= task.needAmount)
                {
                    continue;
                }
                // The total is capped at needAmount: need 5, now 3 and amount 4 give Min(7, 5) =
                // 5.
                task.nowAmount = Mathf.Min(task.nowAmount + args.amount, task.needAmount);
                SMSNotifiler.Instance.Show(task.taskName + ": " + task.nowAmount + "/" + task.needAmount);
                if (task.nowAmount >= task.needAmount)
                {
                    // GetPlayerGold's setter adds to the stored gold, so this credits the reward
                    // rather than overwriting the total.
                    SignInstance<SaveManager>._Inst.GetPlayerGold = task.gold;
                    SMSNotifiler.Instance.Show("Task " + task.taskID + " finished: +" + task.gold + " gold");
                }
            }
        }

        /// <summary>
        /// The task accepted last, or null.
        /// </summary>
        public Task GetTask()
        {
            return m_Tasks.Count > 0 ? m_Tasks[m_Tasks.Count - 1] : null;
        }
    }
}
