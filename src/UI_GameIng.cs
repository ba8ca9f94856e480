/*
 * Drives the in-game HUD while a level runs. Each frame, while GameManage reports Underway, Update
 * adds one point plus a combo bonus per second, counts the level time down and ends the level at
 * zero, and fills an energy bar that fires the player's skill when full. Health and shield are
 * Image fills snapped to the eight GridSpacing steps. PlayerHp turns them back into step counts
 * with OnNum, applies the change, and at zero either opens the resurrection panel or ends the
 * game. Static records keep score, remaining time and task count across panel instances, and the
 * back-home button clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_GameIng : UIBase
{
    /// <summary>
    /// Cleared when health first reaches zero. While true, a zero-health result offers resurrection
    /// instead of ending the game.
    /// </summary>
    public static bool isOn = true;
    /// <summary>
    /// Read by ComboScore each second: while false the combo streak resets. Start forces it to
    /// false.
    /// </summary>
    public static bool isOnExtraCredit = false;
    /// <summary>
    /// Static, so a re-created panel keeps the running score. PlayerScore is the only place here
    /// that adds to it.
    /// </summary>
    public static int ScoreRecord = 0;
    /// <summary>
    /// Remaining countdown, rewritten every Underway frame. When nonzero, InitialData resumes from
    /// it instead of the table time.
    /// </summary>
    public static float TimesRecord = 0;
    /// <summary>
    /// Incremented once the countdown reaches zero, and cleared by the back-home button.
    /// </summary>
    public static int Tasknum = 0;

    public Text ScoreText;
    public Text CountdownTimeText;
    public RectTransform Interlayer;
    public RectTransform Thumb;
    public ETCJoystick controlETCJoystick;
    public Image HpBack;
    public Image HpImage;
    public Image ShieldBack;
    public Image ShieldImage;
    public GameObject PausePanel;
    public Text Combo;
    public Text Comboback;
    /// <summary>
    /// Working colour shared by both combo texts. Update lowers its alpha and ComboScore restores
    /// it to opaque white.
    /// </summary>
    private Color color = Color.white;

    private float CountdownTime;//倒计时时间 从关卡表格读取的
    /// <summary>
    /// Update decrements this when the float time drops below it. For example, 60 shows 59 as soon
    /// as the time falls under 60.
    /// </summary>
    private int CountdownGameTime;//倒计时时间显示

    public GameObject ResurgencePanel;
    public Image FillImage;

    //任务列表 
    [HideInInspector]
    public List<Task> TaskList;

    //任务栏数据
    public static Vector3[] VectorsArray = new Vector3[] {
        new Vector3(0, -120, 0),
        new Vector3(0, -170, 0),
        new Vector3(0, -220, 0),
    };

    /// <summary>
    /// Fill amount for each step count 0–7, so 3 steps draws fill 0.465. The car table's Hp and
    /// Shield values index this array and must lie in 0–7.
    /// </summary>
    private float[] GridSpacing = new float[]
    {
        0,0.157f,0.318f,0.465f,0.605f,0.743f,0.88f,1
    };

    public Image ImageFill;
    public RectTransform Lit;

    public GameObject[] ScorePach;//推分 可以使用券

    private Camera cameras;//摄影机


    /// <summary>
    /// Maps each tracked world object to the edge icon created for it in Icon_Position.
    /// </summary>
    private Dictionary<GameObject, RectTransform> MyDic = new Dictionary<GameObject, RectTransform>();
    /// <summary>
    /// When the app goes to the background mid-level, it opens the pause panel and hides Lit's
    /// first child. ContinueGameBtn reverses both.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause && GameManage.Instance.GameStatus == Game_Status.Underway)
        {
            PausePanel.SetActive(true);
            Lit.transform.GetChild(0).gameObject.SetActive(false);
            GameManage.Instance.GameStatusUnderway(Game_Status.Pause);
        }
    }
    /// <summary>
    /// Creates the Audio preference with value 1 on first run. It then routes every child Button,
    /// including inactive ones, to OnBtnClicks by its name. Btn is a per-iteration local, so each
    /// lambda captures its own button.
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("Audio"))
        {
            PlayerPrefs.SetInt("Audio", 1);
        }
        Button[] BtnArray = GetComponentsInChildren<Button>(true);
        isOnExtraCredit = false;
        for (int i = 0; i < BtnArray.Length; i++)
        {
            Button Btn = BtnArray[i];
            Btn.onClick.AddListener(() => {
                OnBtnClicks(Btn);
            });
        }

        InitialData(GameManage.TheCurrentLevel);

    }

    /// <summary>
    /// Moves each task bar down one slot (index i + 1). VectorsArray has three slots, so this
    /// expects at most two entries in TaskList.
    /// </summary>
    public void Arrange()
    {
        for (int i = 0; i < TaskList.Count; i++)
        {
            TaskList[i].GetComponent<RectTransform>().anchoredPosition3D = VectorsArray[i + 1];
        }
    }

    public AudioSource audioSource;

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitialData(int x)
    {
        // Levels are 1-based, so table row TheCurrentLevel - 1 holds this level's time string.
        CountdownTime = float.Parse(DataRead.Instance.checkpointTableRoot.links[GameManage.TheCurrentLevel - 1].time);
        CountdownTime = TimesRecord == 0 ? CountdownTime : TimesRecord;
        // Truncates the time for the whole-second display. For example, a resumed 37.4 becomes 37
        // and first ticks to 36 once the float falls below 37.
        CountdownGameTime = (int)CountdownTime;
        CountdownTimeText.text = CountdownTime.ToString();

        InitialVolume();

        // A saved score is shown again through PlayerScore, which adds to ScoreRecord, so nothing
        // is added to it.
        if (ScoreRecord != 0)
        {
            PlayerScore(0);
        }

        //任务Tack 根据接口预留N个(默认3个) 一个是生存Tack[2] 其他是关卡表格中填写的Task[0,1]
        for (int i = 0; i < 3; i++)
        {
            GameObject TaskObj = null;
            switch (i)
            {
                case 0:
                    // Slot 0 is the survival bar, showing the raw table time. Slots 1 and 2 also
                    // get a Task component built from type and target columns 1 and 2 of task row
                    // x - 1.
                    TaskObj = TaskbarManage.IssuedTaskbar(TaskbarColor.Pink, "生存" + DataRead.Instance.checkpointTableRoot.links[GameManage.TheCurrentLevel - 1].time + "秒", true, 2);
                    break;
                case 1:
                    TaskObj = TaskbarManage.IssuedTaskbar(TaskbarColor.Pink, DataRead.TaskDescribeArray[int.Parse(tasklinksItem(x).taskType1)] + ":", true, 0);
                    TaskObj.AddComponent<Task>().OnStartStak(x, int.Parse(tasklinksItem(x).taskType1), int.Parse(tasklinksItem(x).taskNum1));
                    break;
                case 2:
                    TaskObj = TaskbarManage.IssuedTaskbar(TaskbarColor.Pink, DataRead.TaskDescribeArray[int.Parse(tasklinksItem(x).taskType2)] + ":", true, 0);
                    TaskObj.AddComponent<Task>().OnStartStak(x, int.Parse(tasklinksItem(x).taskType2), int.Parse(tasklinksItem(x).taskNum2));
                    break;
            }
            // Each new bar takes slot i, which is 50 units below the previous one.
            TaskObj.GetComponent<RectTransform>().anchoredPosition3D = VectorsArray[i];
        }

        //确保上层显示
        Combo.transform.SetAsLastSibling();
        // These panels were created before the task bars, so they are moved last again to draw
        // over them.
        PausePanel.transform.SetAsLastSibling();
        ResurgencePanel.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The leve argument is 1-based, like TheCurrentLevel.
    /// </summary>
    private TasklinksItem tasklinksItem(int leve)
    {
        return DataRead.Instance.taskRoot.Tasklinks[leve - 1];
    }

    /// <summary>
    /// Hands the joystick to the player's controller and subscribes the HUD handlers. OnDisable
    /// removes exactly the same set, so the two lists must stay matched.
    /// </summary>
    private void OnEnable()
    {
        GameManage.Instance.Player.GetComponent<PlayerControl>().Joystick(controlETCJoystick);

        controlETCJoystick.onMoveStart.AddListener(OnMoveStart);
        controlETCJoystick.onMove.AddListener(OnMove);
        controlETCJoystick.onMoveEnd.AddListener(OnMoveEnd);

        GameManage.Instance.Hp += PlayerHp;
        GameManage.Instance.Score += PlayerScore;
        GameManage.Instance.Energy += ScorePachEvent;
        GameManage.Instance.IconPosition += Icon_Position;
    }
    private void OnDisable()
    {
        controlETCJoystick.onMoveStart.RemoveListener(OnMoveStart);
        controlETCJoystick.onMove.RemoveListener(OnMove);
        controlETCJoystick.onMoveEnd.RemoveListener(OnMoveEnd);

        GameManage.Instance.Hp -= PlayerHp;
        GameManage.Instance.Score -= PlayerScore;
        GameManage.Instance.Energy -= ScorePachEvent;
        GameManage.Instance.IconPosition -= Icon_Position;
    }


    /// <summary>
    /// Icon位置显示
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="vct"></param>
    private void Icon_Position(GameObject obj, Vector3 vct, bool isOn, bool subtract)
    {
        // This handler is an off-screen indicator. The world point goes to screen space via the
        // main camera, then into canvas space via the canvas camera, and is clamped to the ±360 ×
        // ±640 box of a 720×1280 layout.
        if (isOn)
        {
            //UGUI中，当屏幕空间模式为Camera和World时，ScreenPointToLocalPointInRectangle的第3个参数必须传递带有Canvas的camera方可计算正确。

            //屏幕水平向右是x轴正方向，屏幕垂直向上是y轴正方向
            //Canvas水平向右是x轴正方向，屏幕垂直向上是y轴正方向
            //屏幕坐标的原点是屏幕左下角

            Vector2 localPoint = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManager.Instance.CanvasTransform as RectTransform,
            Camera.main.WorldToScreenPoint(vct), UIManager.Instance.canvas.worldCamera, out localPoint);

            if (localPoint.x > 720 / 2)
            {
                localPoint.x = 720 / 2;
            }

            if (localPoint.x < -720 / 2)
            {
                localPoint.x = -720 / 2;
            }

            if (localPoint.y > 1280 / 2)
            {
                localPoint.y = 1280 / 2;
            }

            if (localPoint.y < -1280 / 2)
            {
                localPoint.y = -1280 / 2;
            }

            if (!MyDic.ContainsKey(obj))
            {
                // The first call for an object pulls a pooled icon: Knob when subtract is true,
                // Knoa otherwise. Re-raising the panels keeps them above the new icon.
                RectTransform IconObj = GameManage.Instance.OnPoolObj(Resources.Load(string.Format("Prefab/UI/{0}", subtract ? "Knob" : "Knoa")), Vector3.zero,
                Quaternion.identity, transform).GetComponent<RectTransform>();


                MyDic.Add(obj, IconObj);
                PausePanel.transform.SetAsLastSibling();
                ResurgencePanel.transform.SetAsLastSibling();
            }

            // A point still strictly inside the box is on screen, so its icon is parked at 9999.
            // For example, (100, 700) clamps to (100, 640) and stays on the top edge, while (100,
            // 200) is hidden.
            if (Mathf.Abs(localPoint.x) < 720 / 2 && Mathf.Abs(localPoint.y) < 1280 / 2)
            {
                localPoint = new Vector2(9999, 9999);
            }

            MyDic[obj].anchoredPosition = localPoint;
        }
        else
        {
            if (MyDic.ContainsKey(obj))
            {
                GameManage.Instance.RecycleObj(MyDic[obj].gameObject);
            }
            // Removing a key that is not present does nothing, so a repeated "off" call is
            // harmless.
            MyDic.Remove(obj);
        }

    }





    /// <summary>
    /// 玩家的分数
    /// </summary>
    /// <param name="num"></param>
    private void PlayerScore(int num)
    {
        // Called with 0 to redraw a restored score. Each call reports the new total to the task
        // tracker.
        ScoreRecord += num;
        ScoreText.text = ScoreRecord.ToString();
        GameManage.Instance.Task_ToScore(ScoreRecord);
    }


    /// <summary>
    /// 推分荷包
    /// </summary>
    public void ScorePachEvent()
    {
        // Spawns a random pack prefab with a particle effect tilted 60° on x as its child, then
        // starts the pack's DOTween path.
        Transform obj = Instantiate(ScorePach[Random.Range(0, ScorePach.Length)], Vector3.zero, Quaternion.identity, transform).transform;
        //展示荷包粒子
        Instantiate(Resources.Load<GameObject>("Prefab/Effect/shouji"), Vector3.zero, Quaternion.Euler(new Vector3(60, 0, 0)), obj);

        //开始播放
        obj.GetComponent<DOTweenPath>().DOPlay();
    }

    /// <summary>
    /// Each completed pack adds half an energy bar, so two fill it from empty.
    /// </summary>
    public void ScorePachOnComplete(GameObject obj)
    {
        ImageFill.fillAmount += 0.5f;
        Destroy(obj);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            ScorePachEvent();
        }

        if (GameManage.Instance.GameStatus == Game_Status.Underway)
        {
            //额外加分的累计                
            Times += Time.deltaTime;
            // Once a full second has accumulated, it awards 1 plus the combo bonus. Resetting to 0
            // drops any fraction above one second.
            if (Times >= 1)
            {
                Times = 0;
                GameManage.Instance.PlayerScore(1 + ComboScore());
            }

            //倒计时
            TimesRecord = CountdownTime -= Time.deltaTime;
            // The float time is written to TimesRecord every frame. The display changes only when
            // it crosses a whole second.
            if (CountdownTime < CountdownGameTime)
            {
                CountdownGameTime--;
                CountdownTimeText.text = CountdownGameTime.ToString();
                if (CountdownGameTime <= 0)
                {
                    // Reaching zero counts a completed task and ends the level as a success after
                    // 1 second.
                    Tasknum++;
                    StartCoroutine(GameManage.Instance.GameStatusEnd(true, 1f));
                }
            }

            //连击动画效果
            if (Combo.color.a > 0)
            {
                // Alpha falls by 1 every 2.5 seconds, so the combo text fades 2.5 seconds after
                // its last refresh.
                color.a -= Time.deltaTime / 2.5f;
                Combo.color = Comboback.color = color;
            }

            // The bar fills 0.04 per second (25 seconds with no packs), and Lit slides across 130
            // units with it.
            ImageFill.fillAmount += Time.deltaTime * 0.04f;
            Lit.anchoredPosition3D = new Vector3(ImageFill.fillAmount * 130, 0, 0);
            if (ImageFill.fillAmount >= 1)
            {
                // Subtracting 1 keeps the overshoot rather than zeroing it.
                ImageFill.fillAmount -= 1;
                // Only a Skills result of 7 plays sound 6, spawns the effect, and shows the
                // player's marked child for 0.5 seconds.
                int num = GameManage.Instance.Player.Skills(GameManage.Instance.Player.name);
                if (num == 7)
                {
                    AudioManage.Instance.Play(6, 0);
                    Instantiate(Resources.Load<GameObject>("Prefab/Effect/buf2"), GameManage.Instance.Player.transform.position, Quaternion.identity, GameManage.Instance.Player.transform);
                    GameManage.Instance.Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                    StartCoroutine(LoadTimeEvent(0.5f, () => {
                        GameManage.Instance.Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                    }));
                }

            }

        }

        //可以复活后的表现
        if (ResurgencePanel.activeSelf && FillImage.fillAmount > 0)
        {
            // The fill and music volume both drop by 1/3 per second, so a full panel lasts 3
            // seconds. At zero the game ends as a failure.
            FillImage.fillAmount -= (Time.deltaTime / 3);
            audioSource.volume -= (Time.deltaTime / 3);
            if (FillImage.fillAmount <= 0)
            {
                StartCoroutine(GameManage.Instance.GameStatusEnd(false, 0));
            }
        }
    }

    /// <summary>
    /// Waits t seconds of scaled time, then runs the callback.
    /// </summary>
    private IEnumerator LoadTimeEvent(float t, LoadTiemes dele)
    {
        yield return new WaitForSeconds(t);
        dele();
    }
    /// <summary>
    /// 额外加分 每累计连击达到阶段的倍数就会额外加分
    /// </summary>
    private int ComboScore()
    {
        //不是连击
        if (!isOnExtraCredit)
        {
            // Losing the streak resets the count and gives no bonus.
            ComboNum = 0;
            return 0;
        }

        //额外加分次数累计增加
        ComboNum++;
        // Restores opaque white so the fade in Update starts over.
        Combo.color = Comboback.color = color = Color.white;

        Combo.text = "X" + ComboNum.ToString();
        //缩放动画
        Combo.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetLoops(2, LoopType.Yoyo).Play();

        GameManage.Instance.Task_ComboNumber(ComboNum);

        // Bonus tiers by streak length: 1–10 gives 2, 11–20 gives 4, 21–50 gives 8, and more gives
        // 16. For example, the 15th second earns 1 + 4 = 5 points.
        if (ComboNum <= 10)//1-10倍
        {
            return 2;
        }
        else if (ComboNum > 10 && ComboNum <= 20)//11-20倍
        {
            return 4;
        }
        else if (ComboNum > 20 && ComboNum <= 50)//21-50倍
        {
            return 8;
        }
        else//50+倍
        {
            return 16;
        }
    }
    /// <summary>
    ///玩家血量处理委托
    /// </summary>
    public int PlayerHp(int hpNum, int shieldNum)
    {
        //都带血不衰减  吃血防包
        if (hpNum < 0 || shieldNum < 0)
        {
            // Negative values heal: subtracting them adds steps. A result above 7 leaves the bar
            // unchanged, so 6 steps healed by 2 stays at 6. Healing returns 3.
            int subtractHpNum = OnNum(HpImage.fillAmount);
            subtractHpNum = subtractHpNum - hpNum <= GridSpacing.Length - 1 ? subtractHpNum - hpNum : subtractHpNum;
            HpImage.fillAmount = GridSpacing[subtractHpNum];

            int subtractShieldNum = OnNum(ShieldImage.fillAmount);
            subtractShieldNum = subtractShieldNum - shieldNum <= GridSpacing.Length - 1 ? subtractShieldNum - shieldNum : subtractShieldNum;
            ShieldImage.fillAmount = GridSpacing[subtractShieldNum];

            return 3;
        }

        //没有血了减少防护
        if (hpNum == 0 && OnNum(ShieldImage.fillAmount) > 0)
        {
            // With no health damage and shield left, only the shield loses shieldNum steps. It
            // returns the health steps once the shield is empty, otherwise 3.
            ShieldImage.fillAmount = GridSpacing[OnNum(ShieldImage.fillAmount) - shieldNum];
            return OnNum(ShieldImage.fillAmount) == 0 ? OnNum(HpImage.fillAmount) : 3;
        }

        //有防护值不扣血
        HpImage.fillAmount = GridSpacing[OnNum(HpImage.fillAmount) - (hpNum > 0 ? hpNum : shieldNum)];
        // Health has just lost hpNum steps, or shieldNum steps when hpNum is 0 and the shield was
        // empty. The task tracker is told of the hit.
        GameManage.Instance.Task_BuckleBloodLimit();

        //玩家血量归零有无复活机会
        if (isOn && OnNum(HpImage.fillAmount) == 0)
        {
            //停止游戏
            GameManage.Instance.GameStatus = Game_Status.Pause;
            // The first zero pauses play and opens resurrection after 1 second. A zero after that
            // ends the game as a failure.
            isOn = false;

            Invoke("TheResurrection", 1);
            return 0;
        }
        else if (!isOn && OnNum(HpImage.fillAmount) == 0)
        {
            //数据上传
            StartCoroutine(GameManage.Instance.GameStatusEnd(false, 1));
            return 0;
        }
        // Otherwise returns the remaining health steps.
        return OnNum(HpImage.fillAmount);
    }


    /// <summary>
    /// Called by name through Invoke in PlayerHp, so renaming it breaks resurrection.
    /// </summary>
    private void TheResurrection()
    {
        ResurgencePanel.SetActive(true);
        Lit.transform.GetChild(0).gameObject.SetActive(false);
        GameManage.Instance.Event_TraceAudio(0, 3, true);

    }

    /// <summary>
    /// Compares exact float values against GridSpacing. Fills are only ever set from that array, so
    /// they match. Any unmatched value counts as 0.
    /// </summary>
    private int OnNum(float value)
    {
        for (int i = 0; i < GridSpacing.Length; i++)
        {
            if (GridSpacing[i] == value)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 通过小车的链接读取其血量防护
    /// </summary>
    public void InitialVolume()
    {
        // Sets both background and foreground bars to the car's table steps. Called at start and
        // again after a resurrection to refill.
        HpBack.fillAmount = HpImage.fillAmount = GridSpacing[int.Parse(CarLinks().Hp)];
        ShieldBack.fillAmount = ShieldImage.fillAmount = GridSpacing[int.Parse(CarLinks().Shield)];
    }


    /// <summary>
    /// Finds the car row whose CarResources equals the player object's name. Returns null when no
    /// row matches.
    /// </summary>
    private CarLinksItem CarLinks()
    {
        for (int i = 0; i < DataRead.Instance.carRoot.Links.Count; i++)
        {
            if (DataRead.Instance.carRoot.Links[i].CarResources == GameManage.Instance.Player.name)
            {
                return (DataRead.Instance.carRoot.Links[i]);
            }
        }
        return null;
    }

    private void OnBtnClicks(Button button)
    {

        switch (button.name)
        {
            // Clears the static records so the next level starts with no score, no saved time and
            // no task count.
            case "BackHomeBtn":
                AudioManage.Instance.Play(0, 0);
                GameManage.Instance.AgainGames(false);
                //数据
                ScoreRecord = 0;
                TimesRecord = 0;
                Tasknum = 0;
                UIManager.Instance.PopPanel(true);


                
                break;
            case "AudioBtn":
                // Toggles the preference between 1 and 0. Child 0 of the button is shown while
                // audio is off.
                if (PlayerPrefs.GetInt("Audio") == 1)
                {
                    button.transform.GetChild(0).gameObject.SetActive(true);
                    PlayerPrefs.SetInt("Audio", 0);
                }
                else if (PlayerPrefs.GetInt("Audio") == 0)
                {
                    button.transform.GetChild(0).gameObject.SetActive(false);
                    PlayerPrefs.SetInt("Audio", 1);
                }
                AudioManage.Instance.Play(0, 0);
                break;
            case "ContinueGameBtn":
                AudioManage.Instance.Play(0, 0);
                PausePanel.SetActive(false);
                Lit.transform.GetChild(0).gameObject.SetActive(true);
                GameManage.Instance.GameStatusUnderway(Game_Status.Underway);
                break;
            case "ResurgenceBtn":
                AudioManage.Instance.Play(0, 0);
                // Only offered when a video is available. The old callback is dropped before the
                // new one is set.
                if (ASCSDKInterface.Instance.GetVideoFlag())
                {
                    ASCSDKInterface.Instance.ShowVideo();
                    ASCSDKInterface.Instance.OnVideoCallBack = null;
                    ASCSDKInterface.Instance.OnVideoCallBack = ((status) =>
                    {
                        if (status == CallBackStatus.OnFinish)
                        {
                            // A finished video hides the panel, restores volume 0.7, revives the
                            // player, refills both bars and resumes play. Any other status leaves
                            // the panel counting down.
                            ResurgencePanel.SetActive(false);
                            audioSource.volume = 0.7f;
                            GameManage.Instance.Event_TraceAudio(1, 3, false);
                            Lit.transform.GetChild(0).gameObject.SetActive(true);
                            GameManage.Instance.Player.Resurgence();
                            InitialVolume();
                            GameManage.Instance.GameStatus = Game_Status.Underway;
                        }
                    });
                }
                break;
        }
    }

    ///游戏界面 摇杆事件
    private void OnMoveStart()
    {
        // Shows the interlayer at the thumb on touch. OnMove then keeps it at half the thumb's
        // offset, and OnMoveEnd hides it.
        Interlayer.anchoredPosition3D = Thumb.anchoredPosition3D;
        Interlayer.GetComponent<Image>().enabled = true;
    }
    private void OnMove(Vector2 vector2)
    {
        Interlayer.anchoredPosition3D = Thumb.anchoredPosition3D / 2;
    }

    private void OnMoveEnd()
    {
        Interlayer.GetComponent<Image>().enabled = false;
    }

    delegate void LoadTiemes();

    /// <summary>
    /// Number of consecutive scoring seconds with the extra-credit flag set.
    /// </summary>
    int ComboNum = 0;

    /// <summary>
    /// Seconds accumulated toward the next once-per-second score tick.
    /// </summary>
    float Times = 0;
    /// <summary>
    /// The panel lifecycle overrides only defer to UIBase.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
