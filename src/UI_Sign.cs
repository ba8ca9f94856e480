/*
 * Runs a daily sign-in panel in which one claim per calendar day grants gold from a fourteen-step
 * reward cycle. Progress lives in PlayerPrefs: "Sign" counts claims, "Date" holds the last claim
 * day as yyyyMMdd, and "GoldCoins" receives the award. Start seeds the counter, lights claimed
 * slots through Illume and greys the sign button if today was already claimed. The click handler
 * checks the date, pays out, advances the counter and relights the slots.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;


public class UI_Sign : UIBase
{
    public Sprite[] SpritesArray;
    public Image[] ImageArray;
    /// <summary>
    /// Gold per claim, indexed by claim count modulo 14, so after the fourteenth claim the index
    /// wraps to 0 and the cycle restarts at 200.
    /// </summary>
    int[] SignAward = new int[14] { 200, 200, 500, 300, 300, 300, 1000, 400, 400, 400, 400, 400, 400, 1500 };
    // Start is called before the first frame update
    void Start()
    {
        // Passing true also collects inactive buttons, so hidden buttons get listeners too.
        Button[] allbtns = GetComponentsInChildren<Button>(true);
        if (!PlayerPrefs.HasKey("Sign"))
        {
            PlayerPrefs.SetInt("Sign", 0);
        }
        Illume();
        for (int i = 0; i < allbtns.Length; i++)
        {
            Button btn = allbtns[i];
            // btn is declared inside the loop, so each lambda captures its own button rather than
            // the last one.
            btn.onClick.AddListener(() => OnBtnClicks(btn));
            if (btn.name == "SignBtn")
            {
                // Same grey tint a successful claim applies, showing that today's claim is already
                // taken.
                if (DateTime.Now.ToString("yyyyMMdd") == PlayerPrefs.GetString("Date"))
                {
                    btn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                }
            }
        }
    }
    void OnBtnClicks(Button Btn)
    {
        switch (Btn.name)
        {
            case "SignBtn":
                AudioManage.Instance.Play(0);
                if (!PlayerPrefs.HasKey("Date"))
                {
                    // A missing date becomes "0", which never equals a yyyyMMdd string, so the
                    // first claim always passes the check below.
                    PlayerPrefs.SetString("Date", "0");
                }
                if (DateTime.Now.ToString("yyyyMMdd") != PlayerPrefs.GetString("Date"))
                {
                    // The award is read before the counter advances: with Sign at 6 the player
                    // gets SignAward[6] = 1000, Sign becomes 7, and Illume lights slots 0 to 6.
                    int award = SignAward[PlayerPrefs.GetInt("Sign") % SignAward.Length];
                    PlayerPrefs.SetString("Date", DateTime.Now.ToString("yyyyMMdd"));
                    PlayerPrefs.SetInt("Sign", PlayerPrefs.GetInt("Sign") + 1);
                    Illume();
                    // Spawns the reward popup prefab under this panel and shows the award amount
                    // with sprite 4.
                    GameObject GM = Instantiate(Resources.Load<GameObject>("Prefab/UI/X"), transform);
                    GM.GetComponent<GMPanel>().Show(SpritesArray[4], award.ToString());
                    PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") + award);
                    Btn.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                }
                else
                {
                    PlayText("已签到");
                }
                break;
            case "X":
                AudioManage.Instance.Play(1);
                // Closing replaces this panel with the home panel on the UIManager stack.
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel(UIPath.UI_Home);
                break;
        }
    }
    /// <summary>
    /// Shows a short toast: text at size 35 placed at y -400 drifts up 50 units over one second and
    /// is destroyed when the tween completes.
    /// </summary>
    void PlayText(string str)
    {
        GameObject TextObj = Instantiate(Resources.Load<GameObject>(UIPath.UI_PlayText), transform);
        TextObj.GetComponent<Text>().text = str;
        TextObj.GetComponent<Text>().fontSize = 35;
        RectTransform RectTran = TextObj.GetComponent<RectTransform>();
        RectTran.anchoredPosition = new Vector2(0, -400);
        RectTran.DOLocalMoveY(RectTran.anchoredPosition.y + 50, 1).OnComplete(() =>
        {
            Destroy(TextObj);
        });
    }
    // Update is called once per frame
    void Update()
    {
        // Only in the editor: a player's build keeps its saves.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.D))
        {
            // Wipes every saved key, reseeds the sign counter at 0 and resets all button tints to
            // white.
            PlayerPrefs.DeleteAll();
            Button[] allbtns = GetComponentsInChildren<Button>(true);
            if (!PlayerPrefs.HasKey("Sign"))
            {
                PlayerPrefs.SetInt("Sign", 0);
            }
            for (int i = 0; i < allbtns.Length; i++)
            {
                Button btn = allbtns[i];
                btn.GetComponent<Image>().color = Color.white;
            }
        }
    }
    /// <summary>
    /// Lights the first Sign % 14 slots: slots 2, 6 and 13 get sprite 3 at native size and the rest
    /// get sprite 1. It returns whether the last lit slot was one of those three, and false when no
    /// slot is lit.
    /// </summary>
    bool Illume()
    {
        bool anim = false;
        for (int i = 0; i < PlayerPrefs.GetInt("Sign") % SignAward.Length; i++)
        {
            if (i == 2 || i == 6 || i == 13)
            {
                ImageArray[i].sprite = SpritesArray[3];
                ImageArray[i].SetNativeSize();
                anim = true;
            }
            else
            {
                ImageArray[i].sprite = SpritesArray[1];
                anim = false;
            }
        }
        return anim;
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
