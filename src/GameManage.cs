using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Round control on the "GameManage" object: starts and ends rounds, spawns pursuers, moves the
/// floor grid, pools reused objects and raises the events the HUD, tasks and tiles listen to.
/// </summary>
public class GameManage : MonoBehaviour
{
    public static GameManage Instance;
    public static int TheCurrentLevel = 1;
    public Game_Status GameStatus;
    public PlayerControl Player;
    //中间的地板
    public FloorController Controllerfloor;
    //建筑和道具 (场景设置): 0-9 前四关, 10 起后面的关卡
    public List<GameObject> BuildingList = new List<GameObject>();
    //本局获得的材料
    public int Chip, Steel, Rubber;

    public delegate int HpEvent(int hpNum, int shieldNum);

    public event Action AgainGame;
    public event Action<float, float, bool> TraceAudio;
    public event Action DestroyTheCar, killintercept, BuckleBloodLimit, AvoidBuilding, Energy;
    public event Action<int> ComboNumber, ToScore, Score;
    public event Action<string> GrabPowerUp;
    public event HpEvent Hp;
    public event Action<GameObject, Vector3, bool, bool> IconPosition;

    List<FloorController> floors = new List<FloorController>();
    //对象池: 名字 -> 回收的对象
    Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
    //本局刷怪计时
    float spawnTime;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIManager.Instance.PushPanel(UIPath.UI_Home);
    }

    /// <summary>
    /// Starts a round: one revive, no materials, the chosen car at the origin, nine tiles around
    /// it, menu music paused.
    /// </summary>
    public void GameStatusEnter(int level)
    {
        TheCurrentLevel = level;
        UI_GameIng.isOn = true;
        Chip = Steel = Rubber = 0;

        string car = PlayerPrefs.GetString("PlayerCar", "Player_1");
        if (car == "")
        {
            car = "Player_1";
        }
        GameObject player = Instantiate(Resources.Load(UIPath.Model_Pach + car), Vector3.zero, Quaternion.identity) as GameObject;
        player.name = car;
        Player = player.GetComponent<PlayerControl>();

        floors.Clear();
        UnityEngine.Object floor = Resources.Load(UIPath.Model_Pach + "Floor");
        for (int i = 1; i <= 9; i++)
        {
            FloorController f = (Instantiate(floor, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<FloorController>();
            f.name = "Floor";
            floors.Add(f);
        }
        Controllerfloor = floors[4];
        for (int i = 0; i < 9; i++)
        {
            floors[i].IDLocation(i + 1, false);
        }

        AudioManage.Instance.GetComponent<AudioSource>().Pause();
        GameStatus = Game_Status.Underway;
        spawnTime = 0;
    }

    void Update()
    {
        if (GameStatus != Game_Status.Underway)
        {
            return;
        }
        // Each EventTable row of this level's eventId spawns its cars every Interval seconds.
        float last = spawnTime;
        spawnTime += Time.deltaTime;
        string eventId = DataRead.Instance.checkpointTableRoot.links[TheCurrentLevel - 1].eventId;
        foreach (EventTablelinksItem row in DataRead.Instance.eventTableRoot.EventTablelinks)
        {
            if (row.eventId != eventId)
            {
                continue;
            }
            float interval = float.Parse(row.Interval);
            if ((int)(spawnTime / interval) > (int)(last / interval))
            {
                SpawnTrace(row.carType1, row.carNum1);
                SpawnTrace(row.carType2, row.carNum2);
                SpawnTrace(row.carType3, row.carNum3);
            }
        }
    }

    /// <summary>
    /// carNum pursuers of carType, 80 units from the player in a random direction, facing it.
    /// </summary>
    void SpawnTrace(string carType, string carNum)
    {
        if (string.IsNullOrEmpty(carType))
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>(UIPath.Model_Pach + carType);
        for (int i = 0; i < int.Parse(carNum); i++)
        {
            Vector3 target = Player.transform.position;
            Vector3 position = target + Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0) * Vector3.forward * 80;
            OnPoolObj(prefab, position, Quaternion.LookRotation(target - position), null);
        }
    }

    /// <summary>
    /// The player entered tile slot (0..8): every tile moves with it.
    /// </summary>
    public void ExpandMap(int slot)
    {
        foreach (FloorController f in floors)
        {
            f.PositionMove((FloorMove)slot);
        }
    }

    /// <summary>
    /// By name: the BuildingList entry of that name, else Prefab/Effect/name.
    /// </summary>
    public GameObject OnPoolObj(string name, Vector3 localPosition, Quaternion localRotation, Transform parent)
    {
        UnityEngine.Object prefab = BuildingList.Find(b => b.name == name);
        return OnPoolObj(prefab != null ? prefab : Resources.Load(UIPath.Effect_Pach + name), localPosition, localRotation, parent);
    }

    /// <summary>
    /// Reuses a recycled object of the prefab's name or instantiates one, named exactly as the prefab.
    /// </summary>
    public GameObject OnPoolObj(UnityEngine.Object prefab, Vector3 localPosition, Quaternion localRotation, Transform parent)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (pool.TryGetValue(prefab.name, out list))
        {
            // Objects whose parent was destroyed are gone.
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null)
        {
            obj = Instantiate(prefab, parent) as GameObject;
            obj.name = prefab.name;
        }
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = localPosition;
        obj.transform.localRotation = localRotation;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Deactivates obj and keeps it for reuse.
    /// </summary>
    public void RecycleObj(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.SetActive(false);
        List<GameObject> list;
        if (!pool.TryGetValue(obj.name, out list))
        {
            pool[obj.name] = list = new List<GameObject>();
        }
        if (!list.Contains(obj))
        {
            list.Add(obj);
        }
    }

    /// <summary>
    /// Highest unlocked level: counts up from 1 while "Leve_N" is 0 or more (-1 is locked; only
    /// level 1 is open when its key is missing).
    /// </summary>
    public int GetHighestLeve()
    {
        int n = 1;
        while (PlayerPrefs.GetInt("Leve_" + (n + 1), -1) >= 0)
        {
            n++;
        }
        return n;
    }

    public void GameStatusUnderway(Game_Status status)
    {
        GameStatus = status;
    }

    /// <summary>
    /// Ends the round at once; after delay the HUD gives way to the settle screen.
    /// </summary>
    public IEnumerator GameStatusEnd(bool win, float delay)
    {
        GameStatus = win ? Game_Status.Win : Game_Status.Lose;
        yield return new WaitForSeconds(delay);
        UIManager.Instance.PopPanel(true);
        DropTaskListeners();
        UIManager.Instance.PushPanel(UIPath.UI_GameOver);
    }

    /// <summary>
    /// A destroyed Task never unsubscribes, so the round's task listeners go when it ends.
    /// </summary>
    void DropTaskListeners()
    {
        DestroyTheCar = killintercept = BuckleBloodLimit = AvoidBuilding = null;
        ComboNumber = ToScore = null;
        GrabPowerUp = null;
    }

    /// <summary>
    /// Clears the round (pursuers and tiles answer AgainGame). again: the settle screen gives way
    /// to a new round of TheCurrentLevel; else the home screen opens next frame, after the
    /// caller's own PopPanel.
    /// </summary>
    public void AgainGames(bool again)
    {
        if (AgainGame != null)
        {
            AgainGame();
        }
        if (Player != null)
        {
            Destroy(Player.gameObject);
        }
        Player = null;
        DropTaskListeners();
        foreach (List<GameObject> list in pool.Values)
        {
            list.RemoveAll(o => o == null);
        }
        GameStatus = Game_Status.Begin;
        if (again)
        {
            UIManager.Instance.PopPanel(true);
            GameStatusEnter(TheCurrentLevel);
            UIManager.Instance.PushPanel(UIPath.UI_Gameing);
        }
        else
        {
            StartCoroutine(BackHome());
        }
    }

    IEnumerator BackHome()
    {
        yield return null;
        UIManager.Instance.PushPanel(UIPath.UI_Home);
        AudioSource music = AudioManage.Instance.GetComponent<AudioSource>();
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    public void SubmitGameDataAfferent(int type)
    {
        ASCSDKInterface.Instance.SubmitGameData(type);
    }

    public void OnPayClick(int productId, int price, string name)
    {
        ASCSDKInterface.Instance.Pay(productId, price, name);
    }

    //事件
    public void Task_DestroyTheCar() { if (DestroyTheCar != null) DestroyTheCar(); }
    public void Task_killintercept() { if (killintercept != null) killintercept(); }
    public void Task_ComboNumber(int num) { if (ComboNumber != null) ComboNumber(num); }
    public void Task_ToScore(int num) { if (ToScore != null) ToScore(num); }
    public void Task_BuckleBloodLimit() { if (BuckleBloodLimit != null) BuckleBloodLimit(); }
    public void Task_AvoidBuilding() { if (AvoidBuilding != null) AvoidBuilding(); }
    public void Task_GrabPowerUp(string name) { if (GrabPowerUp != null) GrabPowerUp(name); }
    public void Event_IconPosition(GameObject obj, Vector3 position, bool isOn, bool subtract) { if (IconPosition != null) IconPosition(obj, position, isOn, subtract); }
    public void Event_TraceAudio(float max, float times, bool isOn) { if (TraceAudio != null) TraceAudio(max, times, isOn); }
    public void Event_Energy() { if (Energy != null) Energy(); }
    public void PlayerScore(int num) { if (Score != null) Score(num); }

    /// <summary>
    /// Raises Hp; returns the listener's result, 0 when none listens.
    /// </summary>
    public int Event_Hp(int hpNum, int shieldNum)
    {
        return Hp != null ? Hp(hpNum, shieldNum) : 0;
    }
}
