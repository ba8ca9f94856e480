/*
 * Shows a two-stage effect while objects tagged "Trace" sit in this object's trigger. Trigger
 * enter and exit maintain ObjList, and Update reads only its count during play. With objects
 * inside, it fades BackImage in before filling the Image; with none, it fades out before draining
 * it. A full fill sets UI_GameIng.isOnExtraCredit, an empty fill clears it, and Win or Lose zeroes
 * both visuals.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CloseToThe : MonoBehaviour
{
    Image image;
    public Image BackImage;
    /// <summary>
    /// Working copy of BackImage's color whose alpha Update edits; after a Win or Lose reset its
    /// tint becomes white.
    /// </summary>
    Color color;
    //检测列表
    List<GameObject> ObjList = new List<GameObject>();
    void Awake()
    {
        color = BackImage.color;
        image = transform.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManage.Instance.GameStatus== Game_Status.Underway)
        {
            if (ObjList.Count > 0)
            {
                if (BackImage.color.a < 1)
                {
                    // At 5 per second, the fade-in from 0 takes about 0.2 seconds.
                    color.a += Time.deltaTime * 5;
                    BackImage.color = color;

                }
                if (image.fillAmount < 1)
                {
                    // The fill waits for a full fade-in; at 1 per second it fills in about a
                    // second.
                    if (BackImage.color.a >= 1)
                {

                        image.fillAmount += Time.deltaTime;
                        if (image.fillAmount >= 1)
                        {

                            UI_GameIng.isOnExtraCredit = true;
                        }
                    }
                }
            }
            else if (ObjList.Count <= 0)//数量为0的时候特效反向
            {

                if (BackImage.color.a > 0)
                {
                    color.a -= Time.deltaTime * 5;
                    BackImage.color = color;

                }

                if (image.fillAmount > 0)
                {
                    if (BackImage.color.a <= 0)
                {

                        // Draining at 1/2.5 per second takes about 2.5 seconds from full to empty.
                        image.fillAmount -= Time.deltaTime / 2.5f;
                        if (image.fillAmount <= 0)
                        {

                            UI_GameIng.isOnExtraCredit = false;
                        }
                    }
                }
            }
        }
        else
        {
            if (GameManage.Instance.GameStatus == Game_Status.Lose||GameManage.Instance.GameStatus==Game_Status.Win)
            {
                if (image.fillAmount > 0|| BackImage.color.a>0)
                {
                    // Win or Lose resets the visuals at once, but isOnExtraCredit is left as it
                    // was.
                    BackImage.color = color=new Color(1, 1, 1, 0);
                    image.fillAmount = 0;
                }
            }
        }
      
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Trace")
        {
            ObjList.Add(other.gameObject);

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Trace")
        {
            RemoveRectObj(other.gameObject);
        }
    }

   
    /// <summary>
    /// I移除敌方单位矩阵检测列表里的对象
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveRectObj(GameObject obj)
    {
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == obj)
            {
                ObjList.Remove(obj);
            }
        }
    }
}
