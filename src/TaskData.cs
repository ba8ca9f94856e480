/*
 * Named task table whose rows pair a task id with two task type and count entries, all held as
 * strings.
 */
using System.Collections.Generic;
public class TasklinksItem
{
    public string taskId { get; set; }
    public string taskType1 { get; set; }
    public string taskNum1 { get; set; }
    public string taskType2 { get; set; }
    public string taskNum2 { get; set; }
}
public class TaskRoot
{
    public string name { get; set; }
    public List<TasklinksItem> Tasklinks { get; set; }
}
