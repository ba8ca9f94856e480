/*
 * Tracks one in-game task row in the UI. It subscribes to a single GameManage event chosen by task
 * type, counts or reads progress from each raise, and rewrites its label as the original label
 * text followed by "current/target". When the target is reached, the handler unsubscribes and
 * TaskEnd swaps the row's images, removes it from the parent UI_GameIng's TaskList and calls
 * Arrange. Types 5 and 6 stay on screen turned yellow, while the other types play a
 * grow-and-shrink tween and destroy themselves. OnStartStak must run first, because it sets the
 * label, the target and the parent reference that every later call uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Task : MonoBehaviour
{
    //テキスト
    private Text text;
    //車
    private int Car;
    private int MaxCar;

    //ミサイル
    private int Missile;
    private int MaxMissile;

    //COMBOnを作る
    private int MaxCombonum;

    //スコアn以上をゲット
    private int MaxScore;

    //Nポイント分HPが減っていない
    private int Blood;
    private int MaxBlood;

    //建物をN個回避
    private int Building;
    private int MaxBuilding;

    //パワーアップをN個獲得
    private int GrabPowerNum;
    private int MaxGrabPowerNum;

    private UI_GameIng _GameIng;

    private int TaskType;

    /// <summary>
    /// Holds the label's text as it was before OnStartStak, used as the fixed prefix of every
    /// progress string, for example prefix + "2/5".
    /// </summary>
    public string taskDescribe = string.Empty;

    /// <summary>
    /// taskType picks the event and which target field receives taskNum, and the label starts at
    /// "0/target". A type outside 1 to 7 subscribes to nothing, keeps its original label and still
    /// joins TaskList. The level argument is not read.
    /// </summary>
    public void OnStartStak(int level, int taskType, int taskNum)
    {
        TaskType = taskType;
        text = transform.GetChild(0).GetComponent<Text>();
        taskDescribe = text.text;
        switch (taskType)
        {
            case 1:
                MaxCar = taskNum;
                GameManage.Instance.DestroyTheCar += DestroyTheCar;
                text.text = taskDescribe + "0/" + MaxCar;
                break;
            case 2:
                MaxMissile = taskNum;
                GameManage.Instance.killintercept += DestroyMissile;
                text.text = taskDescribe + "0/" + MaxMissile;
                break;
            case 3:
                MaxCombonum = taskNum;
                GameManage.Instance.ComboNumber += ComboNumber;
                text.text = taskDescribe + "0/" + MaxCombonum;
                break;
            case 4:
                MaxScore = taskNum;
                GameManage.Instance.ToScore += ToScore;
                text.text = taskDescribe + "0/" + MaxScore;
                break;
            case 5:
                MaxBlood = taskNum;
                GameManage.Instance.BuckleBloodLimit += BuckleBloodLimit;
                // Types 5 and 6 add to the shared UI_GameIng.Tasknum at start and subtract on
                // completion, while the other types add only on completion.
                UI_GameIng.Tasknum++;
                text.text = taskDescribe + "0/" + MaxBlood;
                break;
            case 6:
                MaxBuilding = taskNum;
                GameManage.Instance.AvoidBuilding += AvoidBuilding;
                UI_GameIng.Tasknum++;
                text.text = taskDescribe + "0/" + MaxBuilding;
                break;
            case 7:
                MaxGrabPowerNum = taskNum;
                GameManage.Instance.GrabPowerUp += GrabPowerUp;
                text.text = taskDescribe + "0/" + MaxGrabPowerNum;
                break;
        }

        // The parent object must carry UI_GameIng, and TaskEnd later removes this entry from the
        // same list.
        _GameIng = transform.parent.GetComponent<UI_GameIng>();
        _GameIng.TaskList.Add(this);
    }

    //任務終了(消滅)
    private void TaskEnd()
    {
        // Each handler already unsubscribes before calling TaskEnd, so this repeats that removal
        // for the same type.
        switch (TaskType)
        {
            case 1:
                GameManage.Instance.DestroyTheCar -= DestroyTheCar;
                break;
            case 2:
                GameManage.Instance.killintercept -= DestroyMissile;
                break;
            case 3:
                GameManage.Instance.ComboNumber -= ComboNumber;
                break;
            case 4:
                GameManage.Instance.ToScore -= ToScore;
                break;
            case 5:
                GameManage.Instance.BuckleBloodLimit -= BuckleBloodLimit;
                break;
            case 6:
                GameManage.Instance.AvoidBuilding -= AvoidBuilding;
                break;
            case 7:
                GameManage.Instance.GrabPowerUp -= GrabPowerUp;
                break;
        }

        //完了
        Image ima = transform.GetChild(1).GetComponent<Image>();
        // Types 5 and 6 get a different completion mark on the second child image than the other
        // types.
        if (TaskType == 5 || TaskType == 6)
        {
            ima.sprite = Resources.Load<Sprite>("LoadOnDemand/Image/game_04");
        }
        else
        {
            ima.sprite = Resources.Load<Sprite>("LoadOnDemand/Image/game_03");
        }

        //消えない任務を終了させたら黄色くする
        if (TaskType == 5 || TaskType == 6)
        {
            transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Yellow");
            // These rows are not destroyed: they keep a yellow background but leave TaskList
            // before Arrange runs.
            _GameIng.TaskList.Remove(this);
            _GameIng.Arrange();
        }
        else
        {
            // Scales the mark to 2 over 0.35 seconds, and the yoyo's second loop scales it back,
            // so removal and Destroy happen about 0.7 seconds after completion.
            ima.transform.DOScale(new Vector3(2, 2, 2), 0.35f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                _GameIng.TaskList.Remove(this);
                _GameIng.Arrange();
                Destroy(gameObject);
            });
        }
    }

    private void DestroyTheCar()
    {
        Car++;
        text.text = taskDescribe + Car + "/" + MaxCar;
        // Counts one per event, so with MaxCar 3 the third destroyed car shows "3/3" and
        // completes. Unsubscribing first keeps later events from running TaskEnd again.
        if (Car >= MaxCar)
        {
            UI_GameIng.Tasknum++;
            GameManage.Instance.DestroyTheCar -= DestroyTheCar;
            TaskEnd();
        }
    }

    private void DestroyMissile()
    {
        Missile++;
        text.text = taskDescribe + Missile + "/" + MaxMissile;
        if (Missile >= MaxMissile)
        {
            UI_GameIng.Tasknum++;
            GameManage.Instance.killintercept -= DestroyMissile;
            TaskEnd();
        }
    }

    private void ComboNumber(int num)
    {
        // Shows the combo value passed by the event instead of counting, so progress can jump, for
        // example from "2/10" to "12/10" and complete.
        text.text = taskDescribe + num + "/" + MaxCombonum;
        if (num >= MaxCombonum)
        {
            UI_GameIng.Tasknum++;
            GameManage.Instance.ComboNumber -= ComboNumber;
            TaskEnd();
        }
    }

    private void ToScore(int num)
    {
        // The passed score is shown and compared directly, not accumulated.
        text.text = taskDescribe + num + "/" + MaxScore;
        if (num >= MaxScore)
        {
            UI_GameIng.Tasknum++;
            GameManage.Instance.ToScore -= ToScore;
            TaskEnd();
        }
    }

    private void BuckleBloodLimit()
    {
        Blood++;
        text.text = taskDescribe + Blood + "/" + MaxBlood;
        if (Blood >= MaxBlood)
        {
            // Balances the Tasknum increment this type made in OnStartStak.
            UI_GameIng.Tasknum--;
            GameManage.Instance.BuckleBloodLimit -= BuckleBloodLimit;
            TaskEnd();
        }
    }
    private void AvoidBuilding()
    {
        Building++;
        text.text = taskDescribe + Building + "/" + MaxBuilding;
        if (Building >= MaxBuilding)
        {
            UI_GameIng.Tasknum--;
            GameManage.Instance.AvoidBuilding -= AvoidBuilding;
            TaskEnd();
        }
    }

    private void GrabPowerUp(string name)
    {
        GrabPowerNum++;
        text.text = taskDescribe + GrabPowerNum + "/" + MaxGrabPowerNum;
        if (GrabPowerNum >= MaxGrabPowerNum)
        {
            UI_GameIng.Tasknum++;
            GameManage.Instance.GrabPowerUp -= GrabPowerUp;
            TaskEnd();
        }
    }
}
