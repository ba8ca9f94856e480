/*
 * Main menu panel. Awake routes every button by name to navigation: most handlers pop the current
 * panel and push a prefab by path. It also adds the money panel, keeps the intro video on top
 * until it finishes, and sets the current level to the highest unlocked one. OnEnter picks the map
 * name and background from that level. ScrollControl reports its scroll value to DepthOfVisit,
 * which highlights the matching page marker, and the Left and Right buttons request pages from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_Home : UIBase
{
    private ScrollControl scrollControl;
    public Text MapNameText;//关卡背景名称文本
    public VideoPlayer videoPlayer;
    public GameObject Panel;//How
    public Image HomeImage;
    public List<Sprite> HomeImages;
    public List<Image> ImageList;
    private int x;


    void Awake()
    {
        Button[] BtnArray = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < BtnArray.Length; i++)
        {
            Button Btn = BtnArray[i];
            Btn.onClick.AddListener(() => {
                OnBtnClicks(Btn);
            });
        }

        // The money panel is instantiated as a child on each Awake.
        Instantiate(Resources.Load("Prefab/UI/UI_MoneyPanel"), transform);
        videoPlayer.transform.SetAsLastSibling();// place on the top

        scrollControl = GetComponentInChildren<ScrollControl>(true);

        // ScrollControl calls DepthOfVisit with its scroll value.
        scrollControl.EventDispatchs = DepthOfVisit;
        videoPlayer.loopPointReached += VideoEnd;


        // QuickChallenges later enters this level directly.
        GameManage.TheCurrentLevel = GameManage.Instance.GetHighestLeve();

    }
    /// <summary>
    /// Unsubscribes itself and hides the video after its first end.
    /// </summary>
    private void VideoEnd(VideoPlayer player)
    {
        Debug.Log(player + "完成");
        videoPlayer.loopPointReached -= VideoEnd;
        videoPlayer.gameObject.SetActive(false);
    }
    void Update()
    {
        //返回键退出
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape exits through the SDK, then submits game data with argument 5.
            ASCSDKInterface.Instance.SDKExit();
            GameManage.Instance.SubmitGameDataAfferent(5);
        }
    }

    private void TheHighest()
    {
        // Highest level below 5 uses map 1 (sprite 0); otherwise map 2 (sprite 1).
        int Number = GameManage.Instance.GetHighestLeve() < 5 ? 1 : 2;
        MapNameText.text = Number == 1 ? "城市废墟" : "村镇田野";

        HomeImage.sprite = HomeImages[Number - 1];
    }

    private void OnBtnClicks(Button button)
    {

        switch (button.name)
        {
            case "SignIn":
                AudioManage.Instance.Play(0, 0);
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel("Prefab/UI/UI_Sign");
                break;
            case "LevelSelect":
                AudioManage.Instance.Play(0, 0);
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel("Prefab/UI/UI_Leve");
                break;
            case "QuickChallenges":
                AudioManage.Instance.Play(3, 0);
                // Clears UI_Leve.isOn, enters the current level, and swaps to the game panel.
                UI_Leve.isOn = false;
                GameManage.Instance.GameStatusEnter(GameManage.TheCurrentLevel);
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel("Prefab/UI/UI_GameIng");
                break;
            case "CarPort":
                AudioManage.Instance.Play(0, 0);
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel("Prefab/UI/UI_CarPort");
                break;
            case "Quit":
                //退出游戏
                Application.Quit();
                break;
            case "How":
                AudioManage.Instance.Play(0, 0);
                Panel.SetActive(true);
                break;
            case "Has":
                AudioManage.Instance.Play(0, 0);
                Panel.SetActive(false);
                break;
            case "Left":
                AudioManage.Instance.Play(0, 0);
                // From page 0, Left asks for index 1 and Right for index 2. Otherwise Left passes
                // x and Right passes x + 2.
                scrollControl.SetNextIndex(x == 0 ? 1 : x + 1-1,false);
                break;
            case "Right":
                AudioManage.Instance.Play(0, 0);
                scrollControl.SetNextIndex(x == 0 ? 2 : x + 1+1, false);
                break;
        }
    }

    private void DepthOfVisit(float num)
    {
        // Maps scroll value 0 to page 0, (0, 0.4) to page 1, (0.4, 0.7) to page 2, and exactly 1
        // to page 3. Exactly 0.4 and values from 0.7 up to 1 keep the previous page.
        if (num == 0)
        {
            x = 0;
        }
        else if (num > 0 && num < 0.4)
        {
            x = 1;
        }
        else if (num > 0.4 && num < 0.7)
        {
            x = 2;
        }
        else if (num == 1)
        {
            x = 3;
        }


        // The selected marker gets sprite 2 and the others sprite 3, so HomeImages needs at least
        // four sprites.
        for (int i = 0; i < ImageList.Count; i++)
        {
            if (i == x)
            {
                ImageList[i].sprite = HomeImages[2];
            }
            else
            {
                ImageList[i].sprite = HomeImages[3];
            }
        }
    }
    /// <summary>
    /// Refreshes the map name and background each time the panel is entered.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        TheHighest();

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
