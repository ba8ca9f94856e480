/*
 * Moves one tile of a three-by-three floor grid that follows the player. Slots 1 to 9 run row by
 * row from the +z row to the -z row and from -x to +x, with 5 at the centre. Entering a tile other
 * than the centre makes it GameManage's Controllerfloor and calls ExpandMap; PositionMove then
 * either relabels a tile or, through IDLocation, moves it to an empty slot around the new centre,
 * recycles its pooled buildings and refills it. Each tile keeps a short history of layouts so a
 * recent position is rebuilt the same way. The AgainGame event destroys the tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorController : MonoBehaviour
{
    public int ID;
    /// <summary>
    /// Pooled buildings now parented to this tile, emptied by RecycleObj before each refill.
    /// </summary>
    List<GameObject> objList = new List<GameObject>();
    /// <summary>
    /// Layouts this tile has generated, oldest first; TheNewOrder drops the oldest only when more
    /// than 10 are held, so the list holds at most 11.
    /// </summary>
    public List<FloorPachData> FloorPairs = new List<FloorPachData>();

    void OnEnable()
    {
        // GameManage.Instance must already exist here; the handler is removed in OnDisable, which
        // also runs when the tile is destroyed.
        GameManage.Instance.AgainGame += AgainGames;
    }
    void OnDisable()
    {
        GameManage.Instance.AgainGame -= AgainGames;
    }

    /// <summary>
    /// Relabels only: the position and buildings stay as they are.
    /// </summary>
    void OnSetID(int id)
    {
        ID = id;
    }
    /// <summary>
    /// 地板定位
    /// 左侧开始。。
    /// </summary>
    /// <param name="id"></param>
    public void IDLocation(int id, bool isOn = true)
    {
        // Offsets come from the Controllerfloor's position when isOn, else from the origin, spaced
        // by this tile's own size. Example: size 20 and a centre at (20,0,40) put slot 3 at
        // (40,0,60).
        Vector3 Nowposition = isOn ? GameManage.Instance.Controllerfloor.transform.position : Vector3.zero;
        // An id outside 1..9 leaves the position unchanged, yet the ID is still set and the tile
        // refilled.
        switch (id)
        {
            case 1:
                transform.position = new Vector3(-GetFloorSize() + Nowposition.x, 0, GetFloorSize() + Nowposition.z);
                break;
            case 2:
                transform.position = new Vector3(Nowposition.x, 0, GetFloorSize() + Nowposition.z);
                break;
            case 3:
                transform.position = new Vector3(GetFloorSize() + Nowposition.x, 0, GetFloorSize() + Nowposition.z);
                break;
            case 4:
                transform.position = new Vector3(-GetFloorSize() + Nowposition.x, 0, Nowposition.z);
                break;
            case 5:
                transform.position = new Vector3(Nowposition.x, 0, Nowposition.z);
                break;
            case 6:
                transform.position = new Vector3(GetFloorSize() + Nowposition.x, 0, Nowposition.z);
                break;
            case 7:
                transform.position = new Vector3(-GetFloorSize() + Nowposition.x, 0, -GetFloorSize() + Nowposition.z);
                break;
            case 8:
                transform.position = new Vector3(Nowposition.x, 0, -GetFloorSize() + Nowposition.z);
                break;
            case 9:
                transform.position = new Vector3(GetFloorSize() + Nowposition.x, 0, -GetFloorSize() + Nowposition.z);
                break;

        }
        OnSetID(id);
        // Recycling comes first because TheNewOrder appends the new buildings to objList.
        RecycleObj();

        TheNewOrder();
    }
    /// <summary>
    /// 出现范围外的位置
    /// </summary>
    /// <returns>The of the field of vision.</returns>
    Vector3 OutsideTheFieldOfVision()
    {
        // Offset from the tile center of a quarter to half of its width per axis, on either side
        // with even odds. Integer Range excludes its maximum: -5..-3 or 2..4.
        float _x = UnityEngine.Random.Range(0, 2) >= 1 ? UnityEngine.Random.Range(-GetFloorIntSize() / 2, -GetFloorIntSize() / 4) : UnityEngine.Random.Range(GetFloorIntSize() / 4, GetFloorIntSize() / 2);
        float _z = UnityEngine.Random.Range(0, 2) >= 1 ? UnityEngine.Random.Range(-GetFloorIntSize() / 2, -GetFloorIntSize() / 4) : UnityEngine.Random.Range(GetFloorIntSize() / 4, GetFloorIntSize() / 2);
        // An offset from the tile centre; TheNewOrder adds the tile's position when measuring the
        // distance to the player.
        return new Vector3(_x, 0, _z);
    }

    void RecycleObj()
    {

        if (objList.Count > 0)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                GameManage.Instance.RecycleObj(objList[i]);
            }
            objList.Clear();
        }
    }

    /// <summary>
    /// Fills the tile after a move, either by replaying a saved layout for this position or by
    /// rolling a new one and recording it.
    /// </summary>
    void TheNewOrder()
    {
        // True when the new position equals that of one of the last two saved layouts, compared
        // with Unity's small Vector3 tolerance. Example: with layouts saved at A then B, a tile
        // moved back to A rebuilds A's buildings instead of rolling new ones.
        if (FloorPairs.Count > 1 && FloorPairs[FloorPairs.Count - 2].Position == transform.position || FloorPairs.Count > 0 && FloorPairs[FloorPairs.Count - 1].Position == transform.position)
        {
            // The second-to-last layout wins when both match.
            int f = FloorPairs.Count > 1 && FloorPairs[FloorPairs.Count - 2].Position == transform.position ? FloorPairs.Count - 2 : FloorPairs.Count - 1;
            // Rebuilt by prefab name and saved offset; no entry is added, so the history stays as
            // it was.
            for (int i = 0; i < FloorPairs[f].pachBuildDatas.Count; i++)
            {
                objList.Add(GameManage.Instance.OnPoolObj(FloorPairs[f].pachBuildDatas[i].BuildingName, FloorPairs[f].pachBuildDatas[i].LocaPosition, Quaternion.identity, transform));
            }
        }
        else
        {
            FloorPachData fpd = new FloorPachData();
            fpd.Position = transform.position;

            // The bound is rolled afresh at each check: at i = 0 the loop runs only when Range(0,
            // 2) gives 1, and at i = 1 it can never run, so a new layout tries at most one
            // building.
            for (int i = 0; i < UnityEngine.Random.Range(0, 2); i++)
            {
                Vector3 vector3 = OutsideTheFieldOfVision();
                float distance = Vector3.Distance(GameManage.Instance.Player.transform.position, vector3 + transform.position);
                // A spot is skipped when this layout already uses it or when it lies within 10
                // units of the player.
                if (!IsOnFloorPachDataVector3(fpd, vector3) && distance > 10)
                {
                    // Below level 5 the pick is from indices 0..9 of BuildingList, from level 5 on
                    // from index 10 to the end, so the list needs more than 10 entries.
                    GameObject o = GameManage.Instance.BuildingList[UnityEngine.Random.Range(GameManage.TheCurrentLevel < 5 ? 0:10,GameManage.TheCurrentLevel < 5 ? 10:GameManage.Instance.BuildingList.Count)];
                    fpd.pachBuildDatas.Add(new PachBuildData { BuildingName = o.name, LocaPosition = vector3 });
                    objList.Add(GameManage.Instance.OnPoolObj(o, vector3, Quaternion.identity, transform));
                }
            }
            if (FloorPairs.Count > 10)
            {
                FloorPairs.Remove(FloorPairs[0]);
            }

            // Saved even with no buildings, so an empty tile stays empty when this position is
            // replayed.
            FloorPairs.Add(fpd);
        }


    }

    /// <summary>
    /// False for a layout with no buildings.
    /// </summary>
    bool IsOnFloorPachDataVector3(FloorPachData fpd, Vector3 vector3)
    {
        for (int i = 0; i < fpd.pachBuildDatas.Count; i++)
        {
            if (fpd.pachBuildDatas[i].LocaPosition == vector3)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The direction names the old slot that became the centre: LeftUp 1, Up 2, RightUp 3, Left 4,
    /// Right 6, DownLeft 7, Down 8, DownRight 9. A tile still inside the new grid only takes its
    /// slot number around the new centre; a tile left outside is moved by IDLocation into a slot
    /// the move emptied, which needs Controllerfloor already set to the new centre. Example for Up:
    /// slot 1 at (-s,+s) is (-s,0) from old slot 2, so it becomes 4.
    /// </summary>
    public void PositionMove(FloorMove moveDirection)
    {
        switch (moveDirection)
        {
            // Tiles 3, 6, 7, 8 and 9 fill the new top row and left column.
            case FloorMove.LeftUp:
                switch (ID)
                {
                    case 1:
                        OnSetID(5);
                        break;
                    case 2:
                        OnSetID(6);
                        break;
                    case 3:
                        IDLocation(1);

                        break;
                    case 4:
                        OnSetID(8);
                        break;
                    case 5:
                        OnSetID(9);
                        break;
                    case 6:
                        IDLocation(4);
                        break;
                    case 7:
                        IDLocation(2);

                        break;
                    case 8:

                        IDLocation(3);

                        break;
                    case 9:
                        IDLocation(7);
                        break;
                }
                break;
            // Each row moves one step down in numbering, and the bottom row 7, 8, 9 goes to the
            // new top row 1, 2, 3.
            case FloorMove.Up:

                switch (ID)
                {
                    case 1:
                        OnSetID(4);
                        break;
                    case 2:
                        OnSetID(5);
                        break;
                    case 3:
                        OnSetID(6);
                        break;

                    case 4:
                        OnSetID(7);
                        break;
                    case 5:
                        OnSetID(8);
                        break;
                    case 6:
                        OnSetID(9);
                        break;
                    case 7:
                        IDLocation(1);
                        break;
                    case 8:
                        IDLocation(2);
                        break;
                    case 9:
                        IDLocation(3);
                        break;
                }
                break;
            // Tiles 1, 4, 7, 8 and 9 fill the new top row and right column.
            case FloorMove.RightUp:

                switch (ID)
                {
                    case 1:
                        IDLocation(3);
                        break;
                    case 2:
                        OnSetID(4);
                        break;
                    case 3:
                        OnSetID(5);
                        break;
                    case 4:

                        IDLocation(6);

                        break;
                    case 5:
                        OnSetID(7);
                        break;
                    case 6:
                        OnSetID(8);
                        break;
                    case 7:
                        IDLocation(9);
                        break;
                    case 8:

                        IDLocation(1);

                        break;
                    case 9:

                        IDLocation(2);

                        break;
                }
                break;
            // Each column moves one step right in numbering, and the right column 3, 6, 9 goes to
            // the new left column 1, 4, 7.
            case FloorMove.Left:

                switch (ID)
                {
                    case 1:

                        OnSetID(2);
                        break;
                    case 2:
                        OnSetID(3);
                        break;
                    case 3:
                        IDLocation(1);
                        break;
                    case 4:
                        OnSetID(5);
                        break;
                    case 5:
                        OnSetID(6);
                        break;
                    case 6:
                        IDLocation(4);
                        break;
                    case 7:
                        OnSetID(8);
                        break;
                    case 8:
                        OnSetID(9);

                        break;
                    case 9:
                        IDLocation(7);
                        break;
                }
                break;
            // The left column 1, 4, 7 goes to the new right column 3, 6, 9.
            case FloorMove.Right:

                switch (ID)
                {
                    case 1:
                        IDLocation(3);
                        break;
                    case 2:
                        OnSetID(1);
                        break;
                    case 3:
                        OnSetID(2);
                        break;
                    case 4:
                        IDLocation(6);
                        break;
                    case 5:
                        OnSetID(4);
                        break;
                    case 6:
                        OnSetID(5);
                        break;
                    case 7:
                        IDLocation(9);
                        break;
                    case 8:
                        OnSetID(7);
                        break;
                    case 9:
                        OnSetID(8);
                        break;
                }
                break;
            // Tiles 1, 2, 3, 6 and 9 fill the new bottom row and left column.
            case FloorMove.DownLeft:

                switch (ID)
                {
                    case 1:
                        IDLocation(8);
                        break;
                    case 2:
                        IDLocation(9);
                        break;
                    case 3:
                        IDLocation(1);
                        break;
                    case 4:
                        OnSetID(2);
                        break;
                    case 5:
                        OnSetID(3);
                        break;
                    case 6:
                        IDLocation(4);
                        break;
                    case 7:
                        OnSetID(5);
                        break;
                    case 8:
                        OnSetID(6);
                        break;
                    case 9:
                        IDLocation(7);
                        break;
                }
                break;
            // The top row 1, 2, 3 goes to the new bottom row 7, 8, 9.
            case FloorMove.Down:

                switch (ID)
                {
                    case 1:
                        IDLocation(7);
                        break;
                    case 2:
                        IDLocation(8);
                        break;
                    case 3:
                        IDLocation(9);
                        break;
                    case 4:

                        OnSetID(1);
                        break;
                    case 5:
                        OnSetID(2);
                        break;
                    case 6:
                        OnSetID(3);
                        break;
                    case 7:
                        OnSetID(4);
                        break;
                    case 8:
                        OnSetID(5);
                        break;
                    case 9:
                        OnSetID(6);
                        break;
                }
                break;
            // Tiles 1, 2, 3, 4 and 7 fill the new bottom row and right column.
            case FloorMove.DownRight:
                switch (ID)
                {
                    case 1:
                        IDLocation(3);

                        break;
                    case 2:
                        IDLocation(7);
                        break;
                    case 3:
                        IDLocation(8);

                        break;
                    case 4:
                        IDLocation(6);

                        break;
                    case 5:
                        OnSetID(1);
                        break;
                    case 6:
                        OnSetID(2);
                        break;
                    case 7:
                        IDLocation(9);
                        break;
                    case 8:
                        OnSetID(4);
                        break;
                    case 9:
                        OnSetID(5);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Slot spacing for both x and z, taken from the x scale alone: a scale of 1.5 gives 15.
    /// </summary>
    public float GetFloorSize()
    {
        return transform.localScale.x * 10;
    }

    /// <summary>
    /// The tile's width in its own units: the 10-unit mesh of GetFloorSize, at any scale, as the
    /// buildings are its children and take its scale. An int for the integer Random.Range calls.
    /// </summary>
    int GetFloorIntSize()
    {
        return 10;
    }
    /// <summary>
    /// Controllerfloor is set before ExpandMap because IDLocation reads it as the grid centre; ID -
    /// 1 passes slots 1..9 as 0..8.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player" && ID != 5)
        {
            GameManage.Instance.Controllerfloor = this;
            GameManage.Instance.ExpandMap(ID - 1);
        }
    }

    /// <summary>
    /// Handler for GameManage's AgainGame event.
    /// </summary>
    void AgainGames()
    {
        Destroy(gameObject);
    }
}
