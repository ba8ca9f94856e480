/*
 * Harness for all three test classes: Boot resets the game's static round state, the SDK payment
 * flag and the random seed, sends Host output to a new StringWriter that tests search for SDK
 * lines, boots the game and runs half a second. Click and Key act and then step one frame, so
 * callers can assert immediately.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as the start does (scene "0", then scene "1") on a fresh world and fresh saves.</summary>
public static class World
{
    public static StringWriter Out;

    public static void Boot()
    {
        GameManage.TheCurrentLevel = 1;
        UI_GameIng.isOn = true;
        UI_GameIng.ScoreRecord = UI_GameIng.Tasknum = 0;
        UI_GameIng.TimesRecord = 0;
        UI_Money.uIBase = null;
        ASCSDKInterface.Instance.Paid = false;
        Out = new StringWriter();
        Host.Output = Out;
        // A fixed seed makes random rewards and spawns repeat from run to run.
        UnityEngine.Random.InitState(7);
        Play.Boot();
        Host.Run(0.5f);
    }

    public static void Click(string name)
    {
        UnityEngine.UI.Button b = Play.FindButton(name);
        Assert.True(b != null, "no active button " + name);
        b.Click();
        Host.Step();
    }

    public static void Key(KeyCode key) { Input.Press(key); Host.Step(); }

    public static T Find<T>() where T : Component { return Host.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(); }

    public static string Screen() { return Play.Screen(); }
}
