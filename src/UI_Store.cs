/*
 * Runs the diamond shop panel. Start labels the first three buttons with price and diamond count,
 * replaces both tables from ASCSDKInterface.Instance.PointConfig when it has entries, and installs
 * the payment result handler. A price button passes a product id from 1 to 3 and its price to
 * GameManage.Instance.OnPayClick. On a SUCCEED result, the handler adds the matching diamond count
 * to the "Diamond" PlayerPrefs value and shows a toast.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class UI_Store : UIBase
{
    /// <summary>
    /// Prices and diamond counts share indices, and index i belongs to product id i + 1.
    /// </summary>
    int[] S_Price = new int[3] { 6, 10, 30 };
    int[] S_ItemQuantity = new int[3] { 60, 110, 360 };
    // Start is called before the first frame update
    void Start()
    {
        Button[] allbtns = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < allbtns.Length; i++)
        {
            Button btn = allbtns[i];
            btn.onClick.AddListener(() => OnBtnClicks(btn));
            // Only the first three buttons in hierarchy order get labels: child 0 takes the price
            // text and child 1 the diamond count.
            if (i<3)
            {
                if (btn.transform.GetChild(0) != null && btn.transform.GetChild(1) != null)
                {
                    btn.transform.GetChild(0).GetComponent<Text>().text = "￥:" + S_Price[i] + ".00";
                    btn.transform.GetChild(1).GetComponent<Text>().text = "钻石:" + S_ItemQuantity[i];
                }
            }
        }
        // Entry i of PointConfig overwrites index i of both tables, so later purchase calls and
        // toasts use those values.
        if(ASCSDKInterface.Instance.PointConfig != null && ASCSDKInterface.Instance.PointConfig.Count > 0)
        {
            for (int i = 0; i < ASCSDKInterface.Instance.PointConfig.Count; i++)
            {
                S_Price[i] = ASCSDKInterface.Instance.PointConfig[i].Price;
                S_ItemQuantity[i] = ASCSDKInterface.Instance.PointConfig[i].Quantity;
            }
        }
        // Plain assignment replaces any earlier handler, so reopening the store doesn't stack
        // handlers that would credit one payment several times.
        ASCSDKInterface.Instance.OnPayCallBack = null;
        ASCSDKInterface.Instance.OnPayCallBack = delegate (CallBackStatus status, int productId)
        {
            // Only SUCCEED credits diamonds, while FAILURE and OnFinish results are ignored.
            if (status == CallBackStatus.SUCCEED)
            {
                switch (productId)
                {
                    case 1:
                        // With no Diamond key the balance is set to 100 instead of adding;
                        // otherwise the quantity is added, so a balance of 50 plus product 2's
                        // default 110 gives 160.
                        if (!PlayerPrefs.HasKey("Diamond"))
                        {
                            PlayerPrefs.SetInt("Diamond", 100);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + S_ItemQuantity[0]);
                        }
                        PlayText("购买成功，获得" + S_ItemQuantity[0] + "钻石");
                        break;
                    case 2:
                        if (!PlayerPrefs.HasKey("Diamond"))
                        {
                            PlayerPrefs.SetInt("Diamond", 100);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + S_ItemQuantity[1]);
                        }
                        PlayText("购买成功，获得" + S_ItemQuantity[1] + "钻石");
                        break;
                    case 3:
                        if (!PlayerPrefs.HasKey("Diamond"))
                        {
                            PlayerPrefs.SetInt("Diamond", 100);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + S_ItemQuantity[2]);
                        }
                        PlayText("购买成功，获得" + S_ItemQuantity[2] + "钻石");
                        break;
                }
            }
        };
    }
    void OnBtnClicks(Button Btn)
    {
        switch (Btn.name)
        {
            case "X":
                AudioManage.Instance.Play(1);
                UIManager.Instance.PopPanel(true);
                // Unity names instances "Name(Clone)", and stripping that suffix from
                // UI_Money.uIBase, then prefixing UI_Pach, gives a Resources path to push.
                UIManager.Instance.PushPanel(UIPath.UI_Pach + UI_Money.uIBase.Replace("(Clone)", string.Empty));
                break;
            // Cases match exact button names, and a button whose name matches no case only
            // triggers nothing.
            case "￥:6.00":
                AudioManage.Instance.Play(4);
                GameManage.Instance.OnPayClick(1, S_Price[0], "购买" + S_ItemQuantity[0] + "个钻石");
                break;
            case "￥:8.00":
                AudioManage.Instance.Play(4);
                GameManage.Instance.OnPayClick(2, S_Price[1], "购买" + S_ItemQuantity[1] + "个钻石");
                break;
            case "￥:30.00":
                AudioManage.Instance.Play(4);
                GameManage.Instance.OnPayClick(3, S_Price[2], "购买" + S_ItemQuantity[2] + "个钻石");
                break;
        }
    }
    /// <summary>
    /// Same toast as the sign panel, but at size 25, starting at y -500 and rising 50 units over
    /// one second before it is destroyed.
    /// </summary>
    void PlayText(string str)
    {
        GameObject TextObj = Instantiate(Resources.Load<GameObject>(UIPath.UI_PlayText), transform);
        Text text = TextObj.GetComponent<Text>();
        text.text = str;
        text.fontSize = 25;
        RectTransform RectTran = TextObj.GetComponent<RectTransform>();
        RectTran.anchoredPosition = new Vector2(0, -500);
        RectTran.DOLocalMoveY(RectTran.anchoredPosition.y + 50, 1).OnComplete(() =>
        {
            Destroy(TextObj);
        });
    }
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
