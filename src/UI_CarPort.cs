/*
 * Runs a garage screen where the player picks a car, builds locked cars from materials and
 * currency, and buys materials, keeping all progress in PlayerPrefs. Start writes default keys,
 * wires every button once through SearchingALLBtn(true), and shows the selected car's stats
 * through ValueChange. Every method reads the selected car's recipe and stats through CarLinks,
 * which looks up the "PitchOnPlayer" key, so that key must be set before any of them runs. A build
 * goes through BuildNow, which also fills the requirement slots, then the "Builds" button, then
 * the BuildOpen coroutine, which spends the costs and marks the car as owned.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saved state: "PlayerCar" names the car in use, "PitchOnPlayer" names the car being viewed, a key
/// equal to a car's name with value "1" marks that car as owned, and "Chip", "Steel", "Rubber",
/// "GoldCoins" and "Diamond" hold counts. CnTechText slots 0 up hold build requirements, 3 to 5
/// hold owned Chip, Steel and Rubber, 6 and 7 hold tips, and 8 holds the skill text.
/// </summary>
public class UI_CarPort : UIBase
{
    //大车Image
    public Image BigCar;
    //建造车Image
    public Image BuildCar;  
    //建造界面
    public GameObject BuildPanel;
    //建造材料Image
    public Image[] PartsArray;
    //筛子Sprite
    public Sprite[] SpriteArray;
    //建造
    public GameObject Build;
    //完成建造Image
    public Image Builds;
    //材料商店
    public GameObject MaterialsStorePanel;
    //小车三围
    public CarAttribute[] carAttributesArray;
    //材料数量text
    public Text[] CnTechText;
    public Image Arrows;
    public UI_Money Ui_Money;
    //建造材料条
    public GameObject Synthesis;
    //技能
    public Image Skill;
    //技能详解
    public GameObject Describe;
    public Vector3[] UI_TWO;
    void Start()
    {
        // The money panel is created first, so the two SetAsLastSibling calls below still put
        // BuildPanel and then MaterialsStorePanel above it, with the store on top because it moves
        // last.
        Instantiate(Resources.Load("Prefab/UI/UI_MoneyPanel"), transform);
        //设置BuildPanel在父物体的子对象的所有同级对象中显示在最后
        BuildPanel.transform.SetAsLastSibling();
        //设置buildStorePanel在父物体的子对象的所有同级对象中显示在最后
        MaterialsStorePanel.transform.SetAsLastSibling();



        //判断有[城品]键
        if (!PlayerPrefs.HasKey("PlayerCar"))
        {
            // The defaults make Player_1 the car in use, owned and viewed on a first run, so
            // CarLinks finds a match and ValueChange has data.
            PlayerPrefs.SetString("PlayerCar", "Player_1");
        }
        //判断有[汽车1]键
        if (!PlayerPrefs.HasKey("Player_1"))
        {
            PlayerPrefs.SetString("Player_1", "1");
        }
        //判断有[选中的汽车]键
        if (!PlayerPrefs.HasKey("PitchOnPlayer"))
        {
            PlayerPrefs.SetString("PitchOnPlayer", "Player_1");
        }

        if (!PlayerPrefs.HasKey("Chip"))
        {
            PlayerPrefs.SetInt("Chip", 0);
        }
        if (!PlayerPrefs.HasKey("Rubber"))
        {
            PlayerPrefs.SetInt("Rubber", 0);
        }
        if (!PlayerPrefs.HasKey("Steel"))
        {
            PlayerPrefs.SetInt("Steel", 0);
        }


        //搜索所有组件
        SearchingALLBtn(true);
        // Called after the defaults, because it reads the recipe for the "PitchOnPlayer" car.
        ValueChange();


    }
    /// <summary>搜索所有的按钮</summary>
    void SearchingALLBtn(bool isOn = false)
    {
        // The argument true also returns buttons on inactive objects, so buttons in hidden panels
        // such as the store still get their listeners.
        Button[] buttons = GetComponentsInChildren<Button>(true);
        //循环数组中的值
        for (int i = 0; i < buttons.Length; i++)
        {
            //建立Btn变量==循环数组对象
            //设置Btn上的一个组件名字叫Btn
            var Btn = buttons[i];
            //如果Btn数组的对象名字包含Car
            if (Btn.name.Contains("Car"))
            {
                //设置变量spriteName等于==Btn的名子下的一个Image.sprite.name
                var spriteName = Btn.GetComponent<Image>().sprite.name;
                //如果这个spriteName名字==PlayerCar这个键的名字
                if (spriteName == PlayerPrefs.GetString("PlayerCar"))
                {
                    //当前block的对象下的==第一个孩子==下的Image组件的Image颜色
                    Btn.transform.GetChild(0).GetComponent<Image>().color=(Color.white);
                    //当前block的对象下的==第一个孩子==下的Image组件的Image图片
                    Btn.transform.GetChild(0).GetComponent<Image>().sprite = SpriteArray[0];
                    //如果spriteName名字==PitchOnPlayer这个键的名字
                    if (spriteName== PlayerPrefs.GetString("PitchOnPlayer"))
                    {
                        //找到大车Image等于==【从资源文件夹加载中找到Image图片，这个键下的一个名字】
                        BigCar.sprite= Resources.Load<Sprite>("LoadOnDemand/Image/" + spriteName);
                    }
                }
                //不然=spriteName不等于PlayerCar键的名字&&==spriteName名字==PitchOnPlayer这个键的名字
                //||       名字==spriteName名字==PitchOnPlayer并且=没有保存这个汽车
                else if (spriteName == PlayerPrefs.GetString("PitchOnPlayer") &&
                !PlayerPrefs.HasKey(PlayerPrefs.GetString("PitchOnPlayer")))
                {
                    // A viewed car that is not owned still shows in the large image, although its
                    // button is left unmarked in this branch.
                    BigCar.sprite = Resources.Load<Sprite>( "LoadOnDemand/Image/" + PlayerPrefs.GetString("PitchOnPlayer"));
                }
                //不然=名字等于spriteName名字==PitchOnPlayer这个键的名字
                //||     保存了这个汽车名字
                else if (PlayerPrefs.HasKey(spriteName))
                {
                    // An owned car that is not in use has its marker hidden.
                    Btn.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
                }
                else
                {
                    // A car that is not owned gets the second marker sprite. For example, with
                    // PlayerCar "Player_1", Player_2 owned and Player_3 not owned, the three
                    // buttons show SpriteArray[0], no marker and SpriteArray[1].
                    Btn.transform.GetChild(0).GetComponent<Image>().color = (Color.white);
                    Btn.transform.GetChild(0).GetComponent<Image>().sprite = SpriteArray[1];
                }
                
                //如果isOn为true
                if (isOn)
                {
                    //这个Btn被点击时
                    Btn.onClick.AddListener(()=>
                    {
                        // The lambda captures the loop-local Btn, so each listener gets its own
                        // button.
                        OnGigCar(Btn);
                    });

                   
                }

            }
            //不然=isOn等于true
            else if (isOn)
            {
                //这个Btn被点击时
                Btn.onClick.AddListener(() => { OnBtnClicks(Btn); });
                
            }

        }
        //如果按键名字包含PlayerPrefs.GetString("PitchOnPlayer")
        if (PlayerPrefs.HasKey(PlayerPrefs.GetString("PitchOnPlayer")))
        {
            // Build is only hidden here. OnGigCar shows it again when an unowned car is picked.
            Build.gameObject.SetActive(false);
        }
    }
    /// <summary>直接调整小车</summary>
    void OnGigCar(Button button)
    {
        // Picking an owned car makes it both viewed and in use. Picking an unowned car only views
        // it and shows the Build entry.
        AudioManage.Instance.Play(0);
        //设置变量spriteName==当前Image的Image图片的name
        string spriteName = button.GetComponent<Image>().sprite.name;
        //设置键名pitchOnPlayer==spriteName
        PlayerPrefs.SetString("PitchOnPlayer", spriteName);
        //如果设置的键名和值==要显示的键名,设置键faultPlayer,值==名字
        if (PlayerPrefs.HasKey(spriteName))
        {
            PlayerPrefs.SetString("PlayerCar", spriteName);
        }
        else
        {
            Build.SetActive(true);
        }

        //重新刷新搜索
        SearchingALLBtn();
        // The refresh uses the default isOn false, so no listeners are added a second time and a
        // button fires once per click.
        ValueChange();
    }

    // Update is called once per frame
    void Update()
    {


        //如果按下键盘A
        if (Input.GetKeyDown(KeyCode.A))
        {
            //添加芯片的键值
            PlayerPrefs.SetInt("Chip", 10 + PlayerPrefs.GetInt("Chip"));
            //添加橡胶的键值
            PlayerPrefs.SetInt("Rubber", 10 + PlayerPrefs.GetInt("Rubber"));
            //添加钢铁的键值
            PlayerPrefs.SetInt("Steel", 10 + PlayerPrefs.GetInt("Steel"));

            //显示芯片文本
            CnTechText[3].text = PlayerPrefs.GetInt("Chip").ToString();
            //显示钢铁文本
            CnTechText[4].text = PlayerPrefs.GetInt("Steel").ToString();
            //显示橡胶文本
            CnTechText[5].text = PlayerPrefs.GetInt("Rubber").ToString();
        }
        
        //如果按下键盘F
        if (Input.GetKeyDown(KeyCode.F))
        {
            //删除所有保存的变量
            PlayerPrefs.DeleteAll();
        }
    }

    //按钮点击逻辑
    void OnBtnClicks(Button button)
    {
        //判断当前的按钮名称
        switch (button.name)
        {
            //返回
            case "ReturnBack":
                // Leaves the garage by popping this panel and pushing the home panel.
                AudioManage.Instance.Play(1);
                UIManager.Instance.PopPanel(true);
                UIManager.Instance.PushPanel("Prefab/UI/UI_Home");
                break;
            //建造
            case "Build":
                AudioManage.Instance.Play(0);
                // The skill details are closed, the requirement panel opens, and the car preview
                // stays hidden until BuildOpen shows it again after a finished build.
                Describe.SetActive(false);
                //打开建造界面
                BuildNow();
                BuildCar.gameObject.SetActive(false);
                break;
            //合成
            case "Builds":
                AudioManage.Instance.Play(0);

                // Synthesis stays active for the whole delay in BuildOpen, so this check stops a
                // second click from starting another build coroutine.
                if (!Synthesis.gameObject.activeSelf)
                {
                    Synthesis.SetActive(true);
                    StartCoroutine(BuildOpen());
                }
                break;
            //关闭
            case "X":
                AudioManage.Instance.Play(1);

                // The close button shuts the store when it is open. Otherwise it shuts the build
                // panel and refreshes the car markers.
                if (MaterialsStorePanel.activeSelf)
                {
                    MaterialsStorePanel.SetActive(false);
                }
                else
                {

                    BuildPanel.gameObject.SetActive(false);
                    SearchingALLBtn();
                }
                break;
            //当前材料
            case "Steel":
                // All three material icons open the same store.
                AudioManage.Instance.Play(0);
                MaterialsStorePanel.SetActive(true);
                break;
            //当前材料
            case "Rubber":
                AudioManage.Instance.Play(0);
                MaterialsStorePanel.SetActive(true);
                break;
            //当前材料
            case "Chip":
                AudioManage.Instance.Play(0);
                MaterialsStorePanel.SetActive(true);
                break;

            //关闭
            case "XX":
                AudioManage.Instance.Play(1);
                // BuildNow runs again before the store closes, so the requirement colors and the
                // Builds button reflect anything just bought.
                BuildNow();
                MaterialsStorePanel.SetActive(false);
                break;

            // Each purchase costs a fixed price of 200 coins for a chip, 100 for steel or 50 for
            // rubber. For example, 250 coins buying a chip leave 50 coins and add one chip. With
            // fewer coins than the price, nothing changes and only the message shows.
            case "ChipBtn":
                AudioManage.Instance.Play(4);
                //如果金币大于等于200时
                if (PlayerPrefs.GetInt("GoldCoins") >= 200)
                {
                    //扣除金币
                    PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") - 200);
                    //添加芯片的键值
                    PlayerPrefs.SetInt("Chip", PlayerPrefs.GetInt("Chip") + 1);
                    PlayText("购买成功", Color.white);
                    UIText_GS();
                }
                else
                {
                    PlayText("金币不足，购买失败", Color.white);
                }
                break;
            case "SteelBtn":
                AudioManage.Instance.Play(4);
                //如果金币大于等于100时
                if (PlayerPrefs.GetInt("GoldCoins") >= 100)
                {
                    //扣除金币
                    PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") - 100);
                    //添加钢铁的键值
                    PlayerPrefs.SetInt("Steel", PlayerPrefs.GetInt("Steel") + 1);
                    PlayText("购买成功", Color.white);
                    UIText_GS();
                }
                else
                {
                    PlayText("金币不足，购买失败", Color.white);
                }
                break;
            case "RubberBtn":
                AudioManage.Instance.Play(4);
                //如果金币大于等于50时
                if (PlayerPrefs.GetInt("GoldCoins") >= 50)
                {
                    //扣除金币
                    PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") - 50);
                    //添加橡胶的键值
                    PlayerPrefs.SetInt("Rubber", PlayerPrefs.GetInt("Rubber") + 1);
                    PlayText("购买成功", Color.white);
                    UIText_GS();
                }
                else
                {
                    PlayText("金币不足，购买失败", Color.white);
                }
                break;
            //显示技能详解
            case "Skill":
                // Switches the skill description on or off.
                AudioManage.Instance.Play(0);
                if (Describe.activeSelf)
                {
                    Describe.SetActive(false);
                }
                else
                {
                    if (!Describe.activeSelf)
                    {
                        Describe.SetActive(true);
                    }
                }
                break;
        }

    }
    /// <summary>
    /// 建造当前车车
    /// </summary>
    void BuildNow()
    {
        // The panel shows only the non-zero costs, packed from slot 0 in the order Chip, Steel,
        // Rubber, Gold, Diamond. For example, a recipe with Chip "0", Steel "5" and Gold "200"
        // puts steel in slot 0 and gold in slot 1. A slot turns red when the cost exceeds the
        // saved amount. All cost fields must be integer strings, because int.Parse throws on
        // anything else.
        BuildPanel.gameObject.SetActive(true);

        // IsOnBuilds also enables or greys the Builds button, so the panel and the button's state
        // are set together.
        CarLinksItem carLinks = IsOnBuilds();
        int index = 0;
        if (carLinks.Chip != "0")
        {
            CnTechText[index].text = carLinks.Chip;
            PartsArray[index].sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Chip");
            if (int.Parse(CnTechText[index].text) > PlayerPrefs.GetInt("Chip"))
            {
                CnTechText[index].color = Color.red;
            }
            else
            {
                CnTechText[index].color = Color.white;
            }
            index++;
        }
        if (carLinks.Steel != "0")
        {
            CnTechText[index].text = carLinks.Steel;
            PartsArray[index].sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Steel");
            if (int.Parse(CnTechText[index].text) > PlayerPrefs.GetInt("Steel"))
            {
                CnTechText[index].color = Color.red;
            }
            else
            {
                CnTechText[index].color = Color.white;
            }
            index++;
        }
        if (carLinks.Rubber != "0")
        {
            CnTechText[index].text = carLinks.Rubber;
            PartsArray[index].sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Rubber");
            if (int.Parse(CnTechText[index].text) > PlayerPrefs.GetInt("Rubber"))
            {
                CnTechText[index].color = Color.red;
            }
            else
            {
                CnTechText[index].color = Color.white;
            }
            index++;
        }

        if (carLinks.Gold != "0")
        {
            CnTechText[index].text = carLinks.Gold;
            PartsArray[index].sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Gold");
            if (int.Parse(CnTechText[index].text) > PlayerPrefs.GetInt("GoldCoins"))
            {
                CnTechText[index].color = Color.red;
            }
            else
            {
                CnTechText[index].color = Color.white;
            }
            index++;
        }

        if (carLinks.Diamond != "0")
        {
            CnTechText[index].text = carLinks.Diamond;
            PartsArray[index].sprite = Resources.Load<Sprite>("LoadOnDemand/Image/Diamond");
            if (int.Parse(CnTechText[index].text) > PlayerPrefs.GetInt("Diamond"))
            {
                CnTechText[index].color = Color.red;
            }
            else
            {
                CnTechText[index].color = Color.white;
            }
            index++;
        }
        UIText_GS();
        Builds.gameObject.SetActive(true);
        // The preview comes from the "LoadOnDemand/RD/" folder instead of the "Image" folder used
        // for the large car.
        BuildCar.sprite = Resources.Load<Sprite>("LoadOnDemand/RD/" + PlayerPrefs.GetString("PitchOnPlayer"));
        
    }

    /// <summary>建造</summary>
    IEnumerator BuildOpen(bool isOn=true)
    {
        if (isOn)
        {
            // Passing false skips the delay and builds at once.
            yield return new WaitForSeconds(2);
        }
        Synthesis.SetActive(false);
        // The recipe is read again after the wait and all five costs are subtracted at once. Zero
        // costs change nothing, and the Builds button is only enabled when every amount is enough.
        CarLinksItem carLinksItems = CarLinks();
        PlayerPrefs.SetInt("Chip", PlayerPrefs.GetInt("Chip") - int.Parse(carLinksItems.Chip));
        PlayerPrefs.SetInt("Steel", PlayerPrefs.GetInt("Steel") - int.Parse(carLinksItems.Steel));
        PlayerPrefs.SetInt("Rubber", PlayerPrefs.GetInt("Rubber") - int.Parse(carLinksItems.Rubber));



        PlayerPrefs.SetInt("GoldCoins", PlayerPrefs.GetInt("GoldCoins") - int.Parse(carLinksItems.Gold));
        PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") - int.Parse(carLinksItems.Diamond));

        //保存汽车
        PlayerPrefs.SetString(PlayerPrefs.GetString("PitchOnPlayer"), "1");
        

        CnTechText[3].text = PlayerPrefs.GetInt("Chip").ToString();
        CnTechText[4].text = PlayerPrefs.GetInt("Steel").ToString();
        CnTechText[5].text = PlayerPrefs.GetInt("Rubber").ToString();
        

        Builds.gameObject.SetActive(false);
        // The new car also becomes the car in use.
        PlayerPrefs.SetString("PlayerCar", PlayerPrefs.GetString("PitchOnPlayer"));
        GameObject X = Instantiate(Resources.Load("Prefab/UI/X"), transform) as GameObject;
        // Shows the result prefab with the built car's preview sprite and an empty second
        // argument.
        X.GetComponent<GMPanel>().Show(BuildCar.sprite,string.Empty);
        BuildCar.gameObject.SetActive(true);
        
    }

    void UIText_GS()
    {
        // Writes the owned Chip, Steel and Rubber counts to slots 3, 4 and 5. Gold and diamond are
        // not shown here.
        CnTechText[3].text = PlayerPrefs.GetInt("Chip").ToString();
        CnTechText[4].text = PlayerPrefs.GetInt("Steel").ToString();
        CnTechText[5].text = PlayerPrefs.GetInt("Rubber").ToString();
    }

    void PlayText(string str, Color color)
    {
        
        // Creates a short message that floats up from y -520 by 50 units over one second, with
        // snapping on, then destroys itself, so repeated messages do not pile up.
        GameObject TextObj = Instantiate(Resources.Load<GameObject>("Prefab/UI/UI_PlayText"), transform);
        Text text = TextObj.GetComponent<Text>();
        text.text = str;
        text.fontSize = 30;
        text.color = color;
        RectTransform localtion = TextObj.GetComponent<RectTransform>();
        localtion.anchoredPosition = new Vector2(0, -520);
        localtion.DOLocalMoveY(localtion.anchoredPosition.y + 50, 1, true).OnComplete(() => { Destroy(TextObj);});
    }
    /// <summary>判断现有组件够不够</summary>
    CarLinksItem IsOnBuilds()
    {
        // Each saved amount is compared with its recipe cost, and building needs all five to be
        // enough.
        CarLinksItem carLinks = CarLinks();
        //判断【碎片】是否足够
        bool chipQuantity = PlayerPrefs.GetInt("Chip") >= int.Parse(carLinks.Chip);
        bool steelQuantity = PlayerPrefs.GetInt("Steel") >= int.Parse(carLinks.Steel);
        bool rubberQuantity = PlayerPrefs.GetInt("Rubber") >= int.Parse(carLinks.Rubber);
        bool goldQuantity = PlayerPrefs.GetInt("GoldCoins") >= int.Parse(carLinks.Gold);
        bool diamondQuantity = PlayerPrefs.GetInt("Diamond") >= int.Parse(carLinks.Diamond);

        if (chipQuantity && steelQuantity && rubberQuantity && goldQuantity && diamondQuantity)
        {
            Builds.color = Color.white;
            Builds.GetComponent<Button>().enabled = true;
        }
        else
        {
            // When anything is short, the button is greyed to half brightness and its Button
            // component is disabled, so clicks on it are ignored.
            Builds.color = new Color(0.5f, 0.5f, 0.50f, 1);
            Builds.GetComponent<Button>().enabled = false;
        }
        // The recipe is returned so that BuildNow does not have to look it up again.
        return carLinks;
    }



    /// <summary>显示汽车对应的属性值</summary>
    void ValueChange()
    {
        // Hp and Shield fill out of 3, so Hp "2" gives a bar at about 0.67 with the text "2".
        // Speed is used as the fill directly and shown times 1000, so "0.3" fills 0.3 and reads
        // "300".
        CarLinksItem carLinks = CarLinks();
        //血条
        carAttributesArray[0].CarABImage.fillAmount = int.Parse(carLinks.Hp)/3f ;
        carAttributesArray[0].CarABText.text = carLinks.Hp;

        //护盾
        carAttributesArray[1].CarABImage.fillAmount = int.Parse(carLinks.Shield)/3f ;
        carAttributesArray[1].CarABText.text =  carLinks.Shield;

        //速度
        carAttributesArray[2].CarABImage.fillAmount = float.Parse(carLinks.Speed);
        carAttributesArray[2].CarABText.text = (float.Parse(carLinks.Speed) * 1000).ToString();

        //加血文本
        CnTechText[6].text = carLinks.Tips1;

        //加速文本
        CnTechText[7].text = carLinks.Tips2;
        string spriteText = string.Empty;
        //技能
        switch (carLinks.Skill)
        {
            // The seven skills share sprites in pairs. For example, Skill "4" shows the text "2"
            // and loads sprite "3". Any value outside "1" to "7" leaves slot 8 unchanged and
            // spriteText empty.
            case "1":
                CnTechText[8].text = "1";
                spriteText = "1";
                break;
            case "2":
                CnTechText[8].text = "2";
                spriteText = "1";
                break;
            case "3":
                CnTechText[8].text = "1";
                spriteText = "3";
                break;
            case "4":
                CnTechText[8].text = "2";
                spriteText = "3";
                break;
            case "5":
                CnTechText[8].text = "1";
                spriteText = "5";
                break;
            case "6":
                CnTechText[8].text = "2";
                spriteText = "5";
                break;
            case "7":
                CnTechText[8].text = "2";
                spriteText = "7";
                break;
        }
        Skill.sprite = Resources.Load<Sprite>("LoadOnDemand/Image/" + spriteText);
    }

    /// <summary>返回汽车对应配件链接类</summary>
    CarLinksItem CarLinks()
    {
        // Returns the first entry whose CarResources equals the viewed car's name, or null when no
        // entry matches.
        for (int i = 0; i < DataRead.Instance.carRoot.Links.Count; i++)
        {
            if (DataRead.Instance.carRoot.Links[i].CarResources == PlayerPrefs.GetString("PitchOnPlayer"))
            {
                return DataRead.Instance.carRoot.Links[i];
            }
        }

        return null;
    }


    /// <summary>
    /// These lifecycle overrides only pass through to UIBase.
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
