/*
 * Draws an immediate-mode debug panel whose buttons drive the task system: five accept fixed task
 * ids, three report progress as a TaskArgs id and amount, and one logs the current task. Both
 * managers are looked up once in Start through the singleton accessor, which finds or creates
 * them, so OnGUI can call them directly.
 */
using UnityEngine;
namespace SELNOVIA
{
    public class ControllerTest : MonoBehaviour
    {
        private SMSNotifiler mSMSNotifiler;
        private TaskManager mTaskManager;
        void Start()
        {
            // The null checks keep any reference already held; otherwise the accessor supplies the
            // scene instance or a newly created one.
            if (mSMSNotifiler == null)
            {
                mSMSNotifiler = MonoSingletions<SMSNotifiler>.Instance;
            }
            if (mTaskManager == null)
            {
                mTaskManager = MonoSingletions<TaskManager>.Instance;
            }
        }

        /// <summary>
        /// OnGUI can run several times a frame, but GUILayout.Button returns true only for the
        /// click event, so each press triggers its call once.
        /// </summary>
        void OnGUI()
        {
            if (GUILayout.Button("接受任务Task1"))
            {
                mTaskManager.AcceptTask("T001");
            }
            if (GUILayout.Button("接受任务Task2"))
            {
                mTaskManager.AcceptTask("T002");
            }
            if (GUILayout.Button("接受任务T003"))
            {
                mTaskManager.AcceptTask("T003");
            }
            if (GUILayout.Button("接受任务T004"))
            {
                mTaskManager.AcceptTask("T004");
            }
            if (GUILayout.Button("接受任务T005"))
            {
                mTaskManager.AcceptTask("T005");
            }

            if (GUILayout.Button("打怪Enemy1"))
            {
                TaskArgs mTaskArgs = new TaskArgs();
                mTaskArgs.id = "Enemy1";
                mTaskArgs.amount = 1;
                mTaskManager.CheackTask(mTaskArgs);
            }
            if (GUILayout.Button("打怪Enemy2"))
            {
                TaskArgs mTaskArgs = new TaskArgs();
                mTaskArgs.id = "Enemy2";
                mTaskArgs.amount = 1;
                mTaskManager.CheackTask(mTaskArgs);

            }
            if (GUILayout.Button("获得金币数"))
            {
                TaskArgs mTaskArgs = new TaskArgs();
                mTaskArgs.id = "Money";
                mTaskArgs.amount = 100;
                mTaskManager.CheackTask(mTaskArgs);
            }
            if(GUILayout.Button("显示信息"))
            {
                // GetTask returns null when no quest is accepted.
                Task mTask = mTaskManager.GetTask();
                if (mTask != null)
                {
                    Debug.Log(mTask.taskID);
                    Debug.Log(mTask.taskName);
                }
            }
        }
    }
}
