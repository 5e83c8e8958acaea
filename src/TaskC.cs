using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务对象
/// </summary>
public class TaskData
{
    /// <summary>
    /// 任务对象索引
    /// </summary>
    public int id;
    /// <summary>
    /// 任务类型
    /// </summary>
    public string tasktype;
    /// <summary>
    /// 任务内容
    /// </summary>
    public string taskcontent;
    /// <summary>
    /// 任务条件【数值】
    /// </summary>
    public string taskcondition;
    /// <summary>
    /// 任务奖励
    /// </summary>
    public int award;
}

/// <summary>
/// 任务
/// </summary>
public static class TaskC
{
    /// <summary>
    /// 任务表
    /// </summary>
    public static Dictionary<int, TaskData> taskDataList = new Dictionary<int, TaskData>();


    /// <summary>
    /// Replaces the task table on every call rather than merging, so a second read drops earlier
    /// tasks.
    /// </summary>
    public static void ReadForm(string formname)
    {
        taskDataList = ReadTable.ReadFormData<TaskData>(formname);
    }
}
