/*
 * Shop panel that converts diamonds, or a watched rewarded video, into gold coins stored in
 * PlayerPrefs, and shows each outcome as floating text. Both paths roll the same multiplier.
 * Random.Range(0, 100) yields 0–99: 0–10 (11 values) gives ×5, 11–20 (10 values) gives ×2, and the
 * rest gives ×1. So 100 coins become 500 with an 11% chance and 200 with a 10% chance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Hand : UIBase
{
    void Start()
    {
        Button[] BtnArray = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < BtnArray.Length; i++)
        {
            Button Btn = BtnArray[i];
            Btn.onClick.AddListener(() => {
                OnBtnClicks(Btn);
            });

            // Greys the free button when no video is available. It still receives clicks.
            if (Btn.name == "Gratis" && !ASCSDKInterface.Instance.GetVideoFlag())
            {
                Btn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
    }

    private void OnBtnClicks(Button button)
    {
        switch (button.name)
        {
            case "ReturnBack":
                AudioManage.Instance.Play(1, 0);
                UIManager.Instance.PopPanel(true);
                // Strips "(Clone)" from the instance name stored in UI_Money.uIBase to rebuild the
                // prefab path, then returns to that panel.
                UIManager.Instance.PushPanel(string.Format("Prefab/UI/{0}", UI_Money.uIBase.Replace("(Clone)", string.Empty)));
                break;
            case "Buy":
                AudioManage.Instance.Play(4, 0);
                // Costs 10 diamonds. With fewer, nothing is spent.
                if (PlayerPrefs.GetInt("Diamond") >= 10)
                {
                    PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") - 10);
                    int RnNumber = Random.Range(0, 100);
                    int multiple = RnNumber <= 10 ? 5 : RnNumber <= 20 ? 2 : 1;
                    PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") + 100 * multiple);
                    // Critical rolls show their multiplier label and red text.
                    PlayText("购买成功，金币+" + (multiple == 2 ? "2倍暴击" : multiple == 5 ? "5倍暴击":string.Empty)  + (100 * multiple).ToString(), multiple > 1 ? Color.red : Color.white);
                }
                else
                {
                    //没有钻石就这么办
                    PlayText("购买失败，钻石不够", Color.white);
                }

                break;
            case "Gratis":
                AudioManage.Instance.Play(4, 0);
                if (ASCSDKInterface.Instance.GetVideoFlag())
                {
                    ASCSDKInterface.Instance.ShowVideo();
                    // The old callback is cleared so only this reward handler runs.
                    ASCSDKInterface.Instance.OnVideoCallBack = null;
                    ASCSDKInterface.Instance.OnVideoCallBack = ((status) =>
                    {
                        if (status == CallBackStatus.OnFinish)
                        {
                            int RnNumber = Random.Range(0, 100);
                            int multiple = RnNumber <= 10? 5:RnNumber <= 20 ?  2 : 1;
                            PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") + 100 * multiple);
                            PlayText("金币+" + (multiple == 2 ? "2倍暴击" : multiple == 5 ? "5倍暴击" : string.Empty) + (100 * multiple).ToString(), multiple > 1 ? Color.red : Color.white);
                        }
                        else 
                        {
                            // Any status other than OnFinish gives no coins.
                            PlayText("失败", Color.white);
                        }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// 播放文字
    /// </summary>
    private void PlayText(string str,Color color)
    {
        // Spawns the message at (0, -280) and floats it up 50 units over 1 second with snapping,
        // then destroys it on completion.
        GameObject TextObj = Instantiate(Resources.Load<GameObject>("Prefab/UI/UI_PlayText"), transform);
        Text text = TextObj.GetComponent<Text>();
        text.text = str;
        text.fontSize = 30;
        text.color = color;
        RectTransform rt = TextObj.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0,-280f);
        rt.DOLocalMoveY(rt.anchoredPosition.y + 50, 1, true).OnComplete(()=> 
        {
            Destroy(TextObj);
        });
    }

    /// <summary>
    /// The lifecycle overrides only defer to UIBase.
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
