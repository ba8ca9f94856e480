/*
 * Serializable floor record: a position plus a list of building names, each with a LocaPosition
 * vector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FloorPachData
{
    public Vector3 Position;
    public List<PachBuildData> pachBuildDatas = new List<PachBuildData>();

}
[Serializable]
public class PachBuildData
{
    
    public string BuildingName;
    public Vector3 LocaPosition;
}
