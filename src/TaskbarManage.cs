/*
 * Creates a taskbar from a prefab under the object named "UI_GameIng(Clone)". It picks a pink or
 * yellow background by color, writes the description into the first child's Text and returns the
 * new object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskbarManage : MonoBehaviour
{
    const string ImagePach = "LoadOnDemand/Image/";
    public static GameObject IssuedTaskbar(TaskbarColor color, string taskDescribe,bool isOn = false,int x = 0)
    {
        GameObject taskbar = Instantiate(Resources.Load("Prefab/UI/UI_Taskbar"), Vector3.zero, Quaternion.identity, GameObject.Find("UI_GameIng(Clone)").transform) as GameObject;
        taskbar.GetComponent<Image>().sprite = Resources.Load<Sprite>(ImagePach + (color == TaskbarColor.Pink ? "Pink" : "Yellow"));
        // x only works as a flag: any nonzero value swaps the second child's image.
        if(x != 0)
        {
            taskbar.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("LoadOnDemand/Image/game_03");
        }
        taskbar.transform.GetChild(0).GetComponent<Text>().text = taskDescribe;
        // Without isOn the background keeps the prefab's size.
        if (isOn)
        {
            taskbar.GetComponent<Image>().SetNativeSize();
        }
        return taskbar;
    }
}
