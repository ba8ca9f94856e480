/*
 * Checks the settlement screen that ends a round. End starts GameManage.GameStatusEnd as a
 * coroutine and runs a tenth of a second. Lose boots, visits level select and back, starts a
 * round, sets its chip count and ends it lost. The tests cover the win and lose panels, stars,
 * unlocks and materials saved in PlayerPrefs, the buttons that replay, advance, double, share or
 * leave, and the SDK lines logged to World.Out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettleTests
{
    static void End(bool win)
    {
        GameManage.Instance.StartCoroutine(GameManage.Instance.GameStatusEnd(win, 0));
        Host.Run(0.1f);
    }

    static UI_SettleAccounts Lose(int chip)
    {
        World.Boot();
        World.Click("LevelSelect");
        World.Click("ReturnBack");
        World.Click("QuickChallenges");
        // The chip count is set on the live round, so the settlement banks exactly this amount.
        GameManage.Instance.Chip = chip;
        Host.Run(2);
        End(false);
        return World.Find<UI_SettleAccounts>();
    }

    [Fact]
    public void CountdownToZeroWinsBanksStarsMaterialsAndUnlocksTheNextLevel()
    {
        World.Boot();
        // 5 saved chips plus 3 earned in the round are expected to bank to 8 after the win.
        PlayerPrefs.SetInt("Chip", 5);
        World.Click("QuickChallenges");
        GameManage.Instance.Chip = 3;
        World.Find<ETCJoystick>().Steer(new Vector2(-1, 0));
        // 29.5 s of play bring the countdown to 0, which wins the round.
        Host.Run(29.5f);
        Assert.Equal("0", World.Find<UI_GameIng>().CountdownTimeText.text);
        Assert.Equal(Game_Status.Win, GameManage.Instance.GameStatus);
        // Tasknum is read before the settlement opens: the win shows that many Star_1 sprites and
        // saves that number as level 1's stars.
        int tasks = UI_GameIng.Tasknum;
        Host.Run(1);
        UI_SettleAccounts s = World.Find<UI_SettleAccounts>();
        Assert.Null(World.Find<UI_GameIng>());
        Assert.True(s.WinPanel.activeSelf && !s.LosePanel.activeSelf);
        Assert.NotEqual("0", s.WinLogoText.text);
        Assert.Equal("3", s._Text[0].text);
        Assert.Equal(tasks, s._Star.Count(i => i.sprite.name == "Star_1"));
        Assert.Equal(tasks, PlayerPrefs.GetInt("Leve_1"));
        // The -1 default separates level 2 unlocked at 0 from a missing key, while level 3 stays
        // locked.
        Assert.Equal(0, PlayerPrefs.GetInt("Leve_2", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("Leve_3", -1));
        Assert.Equal(8, PlayerPrefs.GetInt("Chip"));
        Assert.Contains("SDK: ShowInters", World.Out.ToString());
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void LostRoundShowsTheLosePanelAndUnlocksNothing()
    {
        UI_SettleAccounts s = Lose(0);
        Assert.True(s.LosePanel.activeSelf && !s.WinPanel.activeSelf);
        Assert.NotEqual("0", s.LoseLogoText.text);
        Assert.Equal(-1, PlayerPrefs.GetInt("Leve_2"));
        Assert.Equal(0, PlayerPrefs.GetInt("Leve_1"));
        // A loss writes no GamesWon key and shows no interstitial.
        Assert.False(PlayerPrefs.HasKey("GamesWon"));
        Assert.DoesNotContain("ShowInters", World.Out.ToString());
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void AgainReplaysNextPlaysTheNextLevelReturnGoesHomeWithMusic()
    {
        Lose(0);
        World.Click("AgainBtn");
        UI_GameIng hud = World.Find<UI_GameIng>();
        // Again restarts the same level with a new HUD, countdown 29 and score 0; Next then moves
        // to level 2 with a 34 countdown.
        Assert.Equal("29", hud.CountdownTimeText.text);
        Assert.Equal("0", hud.ScoreText.text);
        Assert.Equal(Game_Status.Underway, GameManage.Instance.GameStatus);
        Host.Run(2);
        End(false);
        World.Click("NextLeveBtn");
        Assert.Equal(2, GameManage.TheCurrentLevel);
        Assert.Equal("34", World.Find<UI_GameIng>().CountdownTimeText.text);
        End(false);
        World.Click("ReturnBackBtn");
        Host.Step();
        Assert.NotNull(World.Find<UI_Home>());
        Assert.Null(World.Find<UI_SettleAccounts>());
        // Returning home clears the player reference and the menu music is playing.
        Assert.Null(GameManage.Instance.Player);
        Assert.True(AudioManage.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void NextLevelIsHiddenOnTheLastLevel()
    {
        World.Boot();
        // With levels 2 to 10 unlocked, the round started after the level select visit is level
        // 10, the last, and settlement offers no Next button.
        for (int i = 2; i <= 10; i++) PlayerPrefs.SetInt("Leve_" + i, 0);
        World.Click("LevelSelect");
        World.Click("ReturnBack");
        World.Click("QuickChallenges");
        End(false);
        Assert.Equal(10, GameManage.TheCurrentLevel);
        Assert.NotNull(World.Find<UI_SettleAccounts>());
        Assert.Null(Play.FindButton("NextLeveBtn"));
    }

    [Fact]
    public void DoubleBanksTheMaterialsAgainOnceAndShareHandsParamsToTheSdk()
    {
        UI_SettleAccounts s = Lose(3);
        // Double banks the 3 chips again, showing 6 and saving 6; a second click changes nothing.
        World.Click("DoubleBtn");
        Host.Step();
        Assert.Equal("6", s._Text[0].text);
        Assert.Equal(6, PlayerPrefs.GetInt("Chip"));
        World.Click("DoubleBtn");
        Host.Step();
        Assert.Equal(6, PlayerPrefs.GetInt("Chip"));
        // Share logs a video request and a share call to the SDK.
        World.Click("ShareBtn");
        Assert.Contains("SDK: ShowVideo", World.Out.ToString());
        Assert.Contains("SDK: Share 分享", World.Out.ToString());
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void RatingPanelsOpenAtTheirCountsUntilRated()
    {
        World.Boot();
        // With GamesWon at 4 and the evaluation count at 29, the win opens the rating panel and
        // the Evaluation popup.
        PlayerPrefs.SetInt("GamesWon", 4);
        PlayerPrefs.SetInt("EvaluationPanel", 29);
        World.Click("QuickChallenges");
        GameManage.Instance.StartCoroutine(GameManage.Instance.GameStatusEnd(true, 1));
        Host.Run(1.1f);
        UI_SettleAccounts s = World.Find<UI_SettleAccounts>();
        Assert.True(s.Evaluate_Panel.activeSelf);
        Assert.NotNull(World.Find<Evaluation>());
        // Zan then X closes the popup; Ok then rates, giving two SDK evaluation lines in total and
        // setting EvaluateisOn to 1.
        World.Click("Zan");
        World.Click("X");
        Assert.Null(World.Find<Evaluation>());
        World.Click("Ok");
        Assert.Equal(2, World.Out.ToString().Split("SDK: Evaluation").Length - 1);
        Assert.Equal(1, PlayerPrefs.GetInt("EvaluateisOn"));
        World.Click("Evaluate_X");
        Assert.False(s.Evaluate_Panel.activeSelf);
        // Once rated, a later win with GamesWon at 14 opens neither the panel nor the popup.
        PlayerPrefs.SetInt("GamesWon", 14);
        World.Click("AgainBtn");
        End(true);
        Assert.False(World.Find<UI_SettleAccounts>().Evaluate_Panel.activeSelf);
        Assert.Null(World.Find<Evaluation>());
        Assert.Equal(0, Host.Errors);
    }
}
