/*
 * Named event table whose rows give an event id, an interval and up to three car type and count
 * pairs, all held as strings.
 */
using System.Collections.Generic;
public class EventTablelinksItem
{
    public string Id { get; set; }
    public string eventId { get; set; }
    public string Interval { get; set; }
    public string carType1 { get; set; }
    public string carNum1 { get; set; }
    public string carType2 { get; set; }
    public string carNum2 { get; set; }
    public string carType3 { get; set; }
    public string carNum3 { get; set; }
}
public class EventTableRoot
{
    public string name { get; set; }
    public List<EventTablelinksItem> EventTablelinks { get; set; }
}
