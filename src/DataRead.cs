/*
 * Loads JSON tables from the packaged Android assets and offers static PlayerPrefs helpers. Awake
 * publishes the instance; the Start coroutine then requests each name in Pach_name in turn, waits
 * for it, and parses the text with LitJson into the root field matching that name, so a table is
 * set only once its own file has arrived. The StoredData helpers read a key, first writing the
 * given value when the key is missing or the value is not the type's default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;

[Serializable]
public class CarAttribute
{
    public Text CarABText;
    public Image CarABImage;
}
/// <summary>
/// 读JSON檔案
/// </summary>
public class DataRead : MonoBehaviour
{
    public static DataRead Instance;
    public  CheckpointTableRoot checkpointTableRoot;
    public  TaskRoot taskRoot;
    public  EventTableRoot eventTableRoot;
    public  CarRoot carRoot;
    public List<string> Pach_name = new List<string>();

    private void Awake()
    {
        Instance = this;
    }
    IEnumerator Start()
    {
        for (int i = 0; i < Pach_name.Count; i++)
        {
            // Each name gets ".json" appended under the jar path into the package's assets folder;
            // names with no case below are fetched but not parsed.
            WWW www = new WWW(ARPlatForm(true) + Pach_name[i] + ".json");
            yield return www;
            switch (Pach_name[i])
            {
                case "CheckpointTable":
                    checkpointTableRoot = JsonMapper.ToObject<CheckpointTableRoot>(www.text);
                    break;
                case "Task":
                    taskRoot= JsonMapper.ToObject<TaskRoot>(www.text);
                    break;
                case "EventTable":
                    eventTableRoot= JsonMapper.ToObject<EventTableRoot>(www.text);
                    break;
                case "Car":
                    carRoot = JsonMapper.ToObject<CarRoot>(www.text);
                    break;
            }
            www.Dispose();
        }
    }
    public static string ARPlatForm(bool ison = false)
    {
        return "jar:file://" + Application.dataPath + "!/assets/";
    }

    /// <summary>
    /// 对数据进行保存，如果传入参数Value没有赋值，那么获取Key的值。 如果传入参数Value有值，那么保存Value的值并且返回Key的值。
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value，不赋值的话用来做默认值</param>
    /// <returns>传入的key值</returns>
    public static string StoredData(string key, string value = "")
    {
        //如果没有这个Key，用value给它赋值
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, value);
        }
        //如果value有值
        if (value != string.Empty)
        {
            //那么给这个Key重新赋值
            PlayerPrefs.SetString(key, value);
        }
        //返回Key的值
        return PlayerPrefs.GetString(key);
    }

    /// <summary>
    /// Passing 0 only reads. Example: on a missing key StoredDataInt("k") stores and returns 0,
    /// StoredDataInt("k", 3) stores and returns 3, and a later StoredDataInt("k") returns 3, since
    /// 0 never overwrites a stored value.
    /// </summary>
    public static int StoredDataInt(string key, int value = 0)
    {
        //如果没有这个Key，用value给它赋值
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, value);
        }
        //如果value有值
        if (value != 0)
        {
            //那么给这个Key重新赋值
            PlayerPrefs.SetInt(key, value);
        }
        //返回Key的值
        return PlayerPrefs.GetInt(key);
    }
    public static float StoredDataFloat(string key, float value = 0)
    {
        //如果没有这个Key，用value给它赋值
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetFloat(key, value);
        }
        //如果value有值
        if (value != 0)
        {
            //那么给这个Key重新赋值
            PlayerPrefs.SetFloat(key, value);
        }
        //返回Key的值
        return PlayerPrefs.GetFloat(key);
    }

    /// <summary>
    /// Slot 0 holds no text, so the task labels sit at indices 1 through 7.
    /// </summary>
    public static string[] TaskDescribeArray =
    {
    string.Empty,"摧毁车子","摧毁导弹","连击次数","达到分数","扣血小于","撞击小于","拾取道具"
   };
}
