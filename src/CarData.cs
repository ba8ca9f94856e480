/*
 * Plain data shapes for the car JSON: a named root holding a list of entries in which every
 * attribute, the numeric ones included, is held as a string.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 车子属性Links本类
/// </summary>
public class CarLinksItem
{
    public string CarResources { get; set; }
    public string Speed { get; set; }
    public string Hp { get; set; }
    public string Shield { get; set; }
    public string Steel { get; set; }
    public string Rubber { get; set; }
    public string Chip { get; set; }
    public string Gold { get; set; }
    public string Diamond { get; set; }
    public string Skill { get; set; }
    public string Tips1 { get; set; }
    public string Tips2 { get; set; }
}
/// <summary>
/// 车子属性
/// </summary>
public class CarRoot
{
    public string Name { get; set; }
    /// <summary>
    /// Filled by LitJson from the "Car" file in DataRead, in the JSON array's order.
    /// </summary>
    public List<CarLinksItem> Links { get; set; }
}
