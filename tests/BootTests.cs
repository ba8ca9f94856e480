/*
 * Boots the game world through World.Boot, then checks three things: after Host.Run advances 1.5
 * seconds, the data tables are loaded, the home and money screens show their starting values, the
 * video player is inactive and no errors were logged; Escape requests quit and writes the SDK exit
 * and game-data calls to World.Out; clicking Quit requests quit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootsToTheHomeScreenWithTheTablesAndTheDefaultMoney()
    {
        World.Boot();
        Host.Run(1.5f);
        Assert.NotNull(DataRead.Instance.checkpointTableRoot);
        Assert.NotNull(DataRead.Instance.taskRoot);
        Assert.NotNull(DataRead.Instance.eventTableRoot);
        Assert.NotNull(DataRead.Instance.carRoot);
        UI_Home home = World.Find<UI_Home>();
        Assert.Equal("城市废墟", home.MapNameText.text);
        UI_Money money = World.Find<UI_Money>();
        Assert.Equal("500", money.MoneyText.text);
        Assert.Equal("200", money.DiamondText.text);
        Assert.False(home.videoPlayer.gameObject.activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void EscapeAsksTheSdkToExitAndSubmitsGameData()
    {
        World.Boot();
        World.Key(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
        Assert.Contains("SDK: SDKExit", World.Out.ToString());
        Assert.Contains("SDK: SubmitGameData 5", World.Out.ToString());
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        World.Boot();
        World.Click("Quit");
        Assert.True(Host.QuitRequested);
    }
}
