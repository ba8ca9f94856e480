/*
 * Named checkpoint table whose link rows tie chapter, event and task ids to a time, with every
 * value held as a string.
 */
using System.Collections.Generic;
public class CheckpointTableLinksItem
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string chapterId { get; set; }
    public string eventId { get; set; }
    public string taskId { get; set; }
    public string time { get; set; }
}
public class CheckpointTableRoot
{
    public string name { get; set; }
    public List<CheckpointTableLinksItem> links { get; set; }
}
