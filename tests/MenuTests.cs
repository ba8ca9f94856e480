/*
 * Drives the menu screens end to end through World and Host. Every test but the last boots a fresh
 * world, presses named buttons or keys, and advances simulated time so timed UI changes finish. It
 * then checks the screen on top of UIManager, sprite names, texts and the PlayerPrefs saves. Go
 * pairs a click with a check of the top screen, so navigation chains read as button and screen
 * pairs. Most tests end by requiring that Host logged no errors, so a thrown exception fails a
 * test even when the visible state matches. The last test calls DataRead directly against wiped
 * saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Instantiated screens carry Unity's "(Clone)" suffix on their object names, which is why
    /// every expected screen name below includes it.
    /// </summary>
    static string Top() { return UIManager.Instance.TryGetTopUIBase().name; }

    /// <summary>
    /// World.Click already steps one frame after the click, so the pushed or popped screen is
    /// visible here without a further Host call.
    /// </summary>
    static void Go(string button, string screen) { World.Click(button); Assert.Equal(screen, Top()); }

    [Fact]
    public void HomePagerMovesDotsAndButtonsOpenScreens()
    {
        World.Boot();
        UI_Home home = World.Find<UI_Home>();
        // Joins the dot sprite names in order, so one string shows which page dot is lit, e.g.
        // "Dot_Off Dot_On Dot_Off Dot_Off" for the second page.
        string Dots() { return string.Join(" ", home.ImageList.Select(i => i.sprite.name)); }
        // Half a simulated second after each page click lets the paging complete before the dots
        // are read.
        World.Click("Right"); Host.Run(0.5f);
        Assert.Equal("Dot_Off Dot_On Dot_Off Dot_Off", Dots());
        // From the second dot, three more right clicks would pass the fourth of four dots;
        // expecting the last dot lit shows the pager stops at its end instead of wrapping.
        for (int i = 0; i < 3; i++) { World.Click("Right"); Host.Run(0.5f); }
        Assert.Equal("Dot_Off Dot_Off Dot_Off Dot_On", Dots());
        // The content position is checked at that end page too, so the scroll itself stopped, not
        // only the dots.
        Assert.Equal(-2160f, World.Find<ScrollControl>().content.anchoredPosition.x);
        World.Click("Left"); Host.Run(0.5f);
        Assert.Equal("Dot_Off Dot_Off Dot_On Dot_Off", Dots());
        World.Click("How");
        Assert.True(home.Panel.activeSelf);
        World.Click("Has");
        Assert.False(home.Panel.activeSelf);
        // Each pair opens a screen and leaves it through that screen's own close or back button,
        // so home is expected on top after every second step.
        Go("SignIn", "UI_Sign(Clone)");
        Go("X", "UI_Home(Clone)");
        Go("LevelSelect", "UI_Leve(Clone)");
        Go("ReturnBack", "UI_Home(Clone)");
        Go("CarPort", "UI_CarPort(Clone)");
        Go("ReturnBack", "UI_Home(Clone)");
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void SignInPaysOncePerDayByTheStreak()
    {
        World.Boot();
        World.Click("SignIn");
        UI_Sign sign = World.Find<UI_Sign>();
        // The first sign-in on a fresh save brings coins to 700, marks day slot 0 with the signed
        // sprite, dims the button's red channel to 0.5 and updates the GM panel's text.
        World.Click("SignBtn");
        Assert.Equal(700, PlayerPrefs.GetInt("GoldCoins"));
        Assert.Equal("Signed", sign.ImageArray[0].sprite.name);
        Assert.Equal(0.5f, Play.FindButton("SignBtn").GetComponent<Image>().color.r);
        Assert.Equal("200", World.Find<GMPanel>().STRText.text);
        // After the reward popup is closed, a second click on the same day keeps coins at 700 and
        // shows a notice text instead of reopening the X(Clone) popup.
        World.Click("XX");
        World.Click("SignBtn");
        Assert.Equal(700, PlayerPrefs.GetInt("GoldCoins"));
        Assert.DoesNotContain("X(Clone)", World.Screen());
        Assert.Contains("已签到", World.Screen());
        // Replacing the saved date and setting Sign to 2 lets the button pay again at streak index
        // 2: coins go from 700 to 1200 and ImageArray[2] takes the big signed sprite.
        PlayerPrefs.SetString("Date", "0");
        PlayerPrefs.SetInt("Sign", 2);
        World.Click("SignBtn");
        Assert.Equal(1200, PlayerPrefs.GetInt("GoldCoins"));
        Assert.Equal("SignedBig", sign.ImageArray[2].sprite.name);
        // The D key must not change the coin save; the popup then closes through its own X child.
        World.Key(KeyCode.D);
        Assert.Equal(1200, PlayerPrefs.GetInt("GoldCoins"));
        World.Click("X(Clone)/X");
        Assert.DoesNotContain("X(Clone)", World.Screen());
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void LevelSelectLocksShowsTasksSwitchesMapsAndBegins()
    {
        World.Boot();
        World.Click("LevelSelect");
        // A fresh save stores 0 for level 1 and -1 for level 2, the values the unlock checks below
        // depend on.
        Assert.Equal(0, PlayerPrefs.GetInt("Leve_1"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Leve_2"));
        UI_Leve leve = World.Find<UI_Leve>();
        // Paging right and then left changes the map name and brings back the first page's name.
        World.Click("Right"); Host.Run(0.5f);
        Assert.Equal("村镇田野", leve.MapNameText.text);
        World.Click("Left"); Host.Run(0.5f);
        Assert.Equal("城市废墟", leve.MapNameText.text);
        // Level 3 is still locked, so clicking it must not open the task panel.
        World.Click("Leve_/3");
        Assert.False(leve.TaskPanel.activeSelf);
        // Level 2's panel is opened and closed first, so the level 1 tasks and empty stars checked
        // next come from level 1 rather than from what the panel showed before.
        PlayerPrefs.SetInt("Leve_2", 3);
        World.Click("Leve_/2");
        World.Click("X");
        World.Click("Leve_/1");
        Assert.Equal(new[] { "生存时间：30", "拾取道具:2", "摧毁车子:1" }, leve.TaskTextArray.Select(t => t.text));
        Assert.All(leve.StarArray, s => Assert.Equal("Star_0", s.sprite.name));
        // Begin starts the selected level: the in-game HUD is on top, the status is Underway and
        // the current level is 1.
        World.Click("Begin");
        Assert.Equal("UI_GameIng(Clone)", Top());
        Assert.Equal(Game_Status.Underway, GameManage.Instance.GameStatus);
        Assert.Equal(1, GameManage.TheCurrentLevel);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void StarMilestonesClaimOnceWithEnoughStarsAndDKeepsTheSaves()
    {
        World.Boot();
        // Three stars on each of levels 1 to 5 give 15 stars, which the first map's milestone
        // later shows as 15/10.
        for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("Leve_" + i, 3);
        World.Click("LevelSelect");
        UI_Leve leve = World.Find<UI_Leve>();
        // Reads milestone i's counter, the fifth child of its entry in the sign-in panel.
        string Count(int i) { return leve.SignInPanel.transform.GetChild(i).GetChild(4).GetComponent<Text>().text; }
        // With levels 1 to 5 saved, the screen opens on the name the previous test reached after
        // one right page, not the first page's name.
        Assert.Equal("村镇田野", leve.MapNameText.text);
        World.Click("SignIn");
        // This map's counter reads 0/5 because the 15 stars belong to the other map's levels; the
        // coin balance after the SignIn_L click is 500.
        Assert.Equal("0/5", Count(0));
        World.Click("SignIn_L");
        Assert.Equal(500, PlayerPrefs.GetInt("GoldCoins"));
        World.Click("Left"); Host.Run(0.5f);
        // On the first map the 15 stars exceed the 10 needed, and the first milestone's icon is
        // plain white.
        World.Click("SignIn");
        Assert.Equal("15/10", Count(1));
        Assert.Equal(Color.white, leve.SignInPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().color);
        // SignIn_L is clicked twice, yet coins end at 1000 beside the steel and rubber claims, so
        // a milestone already claimed pays nothing more.
        World.Click("SignIn_L");
        World.Click("SignIn_L");
        World.Click("SignIn_M");
        World.Click("SignIn_R");
        Assert.Equal(1000, PlayerPrefs.GetInt("GoldCoins"));
        Assert.Equal(10, PlayerPrefs.GetInt("Steel"));
        Assert.Equal(30, PlayerPrefs.GetInt("Rubber"));
        // Pressing D afterwards must leave level 1's saved three stars in place.
        World.Key(KeyCode.D);
        Assert.Equal(3, PlayerPrefs.GetInt("Leve_1"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void GarageShowsCarsBuysMaterialsAndBuildsACar()
    {
        World.Boot();
        World.Click("CarPort");
        UI_CarPort port = World.Find<UI_CarPort>();
        // A car entry's status is the Image on its first child; its sprite marks the car as in use
        // or locked.
        Image State(string car) { return port.transform.Find(car).GetChild(0).GetComponent<Image>(); }
        Assert.Equal("CarPort_InUse", State("Car1").sprite.name);
        Assert.Equal("CarPort_Lock", State("Car2").sprite.name);
        Assert.Equal(new[] { "2", "1", "500" }, port.carAttributesArray.Select(a => a.CarABText.text));
        Assert.Equal("技能:恢复1点血量", port.CnTechText[6].text);
        Assert.Equal("1", port.Skill.sprite.name);
        // Clicking a locked car does not select it, so PlayerCar stays Player_1.
        World.Click("Car2");
        Assert.Equal("Player_1", PlayerPrefs.GetString("PlayerCar"));
        // Without materials the first requirement text turns red and the Builds button is
        // disabled.
        World.Click("Build");
        Assert.Equal(Color.red, port.CnTechText[0].color);
        Assert.False(port.Builds.GetComponent<Button>().enabled);
        World.Click("BuildPanel/Steel");
        Assert.True(port.MaterialsStorePanel.activeSelf);
        // Three chip purchases leave only two chips and 100 coins: the third click fails and shows
        // the shop's failure notice.
        for (int i = 0; i < 3; i++) World.Click("ChipBtn");
        Assert.Equal(2, PlayerPrefs.GetInt("Chip"));
        Assert.Equal(100, PlayerPrefs.GetInt("GoldCoins"));
        Assert.Contains("金币不足，购买失败", World.Screen());
        World.Click("XX");
        // After the A key the requirement text at index 3 reads 12 and the build can start.
        World.Key(KeyCode.A);
        Assert.Equal("12", port.CnTechText[3].text);
        World.Click("Build");
        World.Click("Builds");
        // Building takes time: 1.5 s in, steel is still 10; 0.6 s later the materials are spent to
        // Chip 7, Steel 0 and Rubber 0, and Player_2 becomes the car in use.
        Host.Run(1.5f);
        Assert.Equal(10, PlayerPrefs.GetInt("Steel"));
        Host.Run(0.6f);
        Assert.Equal(new[] { 7, 0, 0 }, new[] { "Chip", "Steel", "Rubber" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal("Player_2", PlayerPrefs.GetString("PlayerCar"));
        Assert.NotNull(World.Find<GMPanel>());
        // Skill toggles the description panel, so two clicks return it to hidden.
        World.Click("Skill");
        Assert.True(port.Describe.activeSelf);
        World.Click("Skill");
        Assert.False(port.Describe.activeSelf);
        // Choosing Car1 again selects Player_1 and clears the colour of Car2's status image.
        World.Click("Car1");
        Assert.Equal("Player_1", PlayerPrefs.GetString("PlayerCar"));
        Assert.Equal(Color.clear, State("Car2").color);
        World.Key(KeyCode.F);
        Assert.False(PlayerPrefs.HasKey("Player_2"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void MoneyPanelFollowsSavesAndTheCoinShopBuysAndReturns()
    {
        World.Boot();
        World.Click("LevelSelect");
        // One step after the save is written the panel shows 42, so the money panel follows
        // PlayerPrefs without being reopened.
        PlayerPrefs.SetInt("GoldCoins", 42);
        Host.Step();
        Assert.Equal("42", World.Find<UI_Money>().MoneyText.text);
        Go("DiamondBtn", "UI_Leve(Clone)");
        Go("MoneyBtn", "UI_Hand(Clone)");
        UIBase hand = UIManager.Instance.TryGetTopUIBase();
        // A second MoneyBtn click while UI_Hand is on top pushes no new screen; the same instance
        // stays on top.
        World.Click("MoneyBtn");
        Assert.Same(hand, UIManager.Instance.TryGetTopUIBase());
        // Buying spends diamonds down to 190 and adds one of 100, 200 or 500 coins, so the test
        // checks membership in that set rather than one amount.
        World.Click("Buy");
        Assert.Equal(190, PlayerPrefs.GetInt("Diamond"));
        Assert.Contains(PlayerPrefs.GetInt("GoldCoins") - 42, new[] { 100, 200, 500 });
        // With only 9 diamonds the purchase fails and nothing is deducted, while Gratis still
        // grants one of the same amounts.
        PlayerPrefs.SetInt("Diamond", 9);
        int coins = PlayerPrefs.GetInt("GoldCoins");
        World.Click("Buy");
        Assert.Equal(9, PlayerPrefs.GetInt("Diamond"));
        Assert.Contains("购买失败，钻石不够", World.Screen());
        World.Click("Gratis");
        Assert.Contains(PlayerPrefs.GetInt("GoldCoins") - coins, new[] { 100, 200, 500 });
        Go("ReturnBack", "UI_Leve(Clone)");
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void DiamondStorePaysOnlyWhenTheSdkPays()
    {
        World.Boot();
        // Setting uIBase to the home screen's name before replacing the top screen with the store
        // makes the store's X return to home at the end.
        UI_Money.uIBase = "UI_Home(Clone)";
        UIManager.Instance.PopPanel(true);
        UIManager.Instance.PushPanel(UIPath.UI_Store);
        Host.Step();
        // The button whose own label reads ￥:8.00 holds the texts ￥:10.00 and 110 diamonds, so the
        // child texts are asserted as they stand.
        Transform eight = Play.FindButton("￥:8.00").transform;
        Assert.Equal("￥:10.00 钻石:110", eight.GetChild(0).GetComponent<Text>().text + " " + eight.GetChild(1).GetComponent<Text>().text);
        // With Paid false the SDK logs the payment request but diamonds stay at 200.
        World.Click("￥:6.00");
        Host.Step();
        Assert.Contains("SDK: Pay 1 6", World.Out.ToString());
        Assert.Equal(200, PlayerPrefs.GetInt("Diamond"));
        // Paid is set only around the ￥:30.00 click and cleared right after, so the 360 diamonds
        // added (200 to 560) come from that one purchase.
        ASCSDKInterface.Instance.Paid = true;
        World.Click("￥:30.00");
        Host.Step();
        ASCSDKInterface.Instance.Paid = false;
        Assert.Equal(560, PlayerPrefs.GetInt("Diamond"));
        Go("X", "UI_Home(Clone)");
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TextSpacingShiftsEachCharacterBySpacingTimesIndex()
    {
        World.Boot();
        Text text = World.Find<UI_Home>().MapNameText;
        // Each character takes four vertices and the newline takes four of its own, so 0, 4, 12
        // and 16 start a, b, c and d; the expected x values show b shifted by s while c restarts
        // at 0 on the second line.
        text.text = "ab\ncd";
        VertexHelper vh = text.Draw();
        float s = text.GetComponent<TextSpacing>()._textSpacing, f = text.fontSize;
        UIVertex v = new UIVertex();
        float X(int i) { vh.PopulateUIVertex(ref v, i); return v.position.x; }
        Assert.Equal(new[] { 0, f, f + s, 2 * f + s, 0, f, f + s, 2 * f + s }, new[] { 0, 1, 4, 5, 12, 13, 16, 17 }.Select(X));
    }

    [Fact]
    public void StoredDataReadsOnEmptyStoresOtherwiseAndCreatesMissingKeys()
    {
        // With the saves wiped, each one-argument read finds no key, returns an empty or zero
        // value and writes the key; a two-argument call stores and returns its value, which the
        // next one-argument read returns.
        PlayerPrefs.DeleteAll();
        Assert.Equal("", DataRead.StoredData("s"));
        Assert.True(PlayerPrefs.HasKey("s"));
        Assert.Equal("v", DataRead.StoredData("s", "v"));
        Assert.Equal("v", DataRead.StoredData("s"));
        Assert.Equal(0, DataRead.StoredDataInt("i"));
        Assert.True(PlayerPrefs.HasKey("i"));
        Assert.Equal(5, DataRead.StoredDataInt("i", 5));
        Assert.Equal(5, DataRead.StoredDataInt("i"));
        Assert.Equal(0f, DataRead.StoredDataFloat("f"));
        Assert.True(PlayerPrefs.HasKey("f"));
        Assert.Equal(1.5f, DataRead.StoredDataFloat("f", 1.5f));
        Assert.Equal(1.5f, DataRead.StoredDataFloat("f"));
    }
}
