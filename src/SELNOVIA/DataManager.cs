/*
 * Loads every task definition from a JSON text resource into a dictionary keyed by id when the
 * component awakes, then zeroes the progress counters on taskeData. Because Awake runs during
 * AddComponent, an instance created by the singleton accessor has its data loaded before Instance
 * returns.
 */
namespace SELNOVIA
{
    using UnityEngine;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    public class DataManager : MonoSingletions<DataManager>
    {
        //这个字典保存的是任务的所有的信息
        private Dictionary<string, Task> taskAllDic = new Dictionary<string, Task>();
        private TextAsset mTextAsset;//读取json文件
        public TaskPlan taskeData;
        void Awake()
        {
            if (mTextAsset == null)
            {
                mTextAsset = Resources.Load("Txt/Task", typeof(TextAsset)) as TextAsset;
            }
            // Deserialization replaces the empty dictionary from the field initializer; the JSON
            // object's property names become the lookup ids.
            taskAllDic = JsonConvert.DeserializeObject<Dictionary<string, Task>>(mTextAsset.text);
            foreach (KeyValuePair<string, Task> item in taskAllDic)
            {
                string str = item.Value.taskName;//测试查看输出
                Task task = item.Value;
            }
            Init();
        }
        ///<summary>
       ///根据任务id获取任务
       ///</summary>
        public Task GetTaskByID(string Id)
        {
            Task mTask;
            // A missing id logs an error and returns null.
            bool isSuccess = taskAllDic.TryGetValue(Id, out mTask);
            if (isSuccess)
            {
                return mTask;
            }
            else
            {
                Debug.LogError("不存在这个字典");
                return null;
            }
        }
        ///<summary>
        ///初始化
        ///</summary>
        public void Init()
        {
            taskeData.KillSum = 0;
            taskeData.NowDouble = 0;
            taskeData.NowGoldSum = 0;
            taskeData.NowSrouce = 0;
        }
    }
}
