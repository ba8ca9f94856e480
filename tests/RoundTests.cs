/*
 * Exercises a running round. Round boots, sets car and level, starts play through QuickChallenges
 * and returns the HUD. Spawn and Put take objects from GameManage's pool next to the car, and Put
 * steps one frame so the game reacts before the caller asserts. Tiles and AssertGrid check the 3×3
 * floor grid around GameManage.Controllerfloor, which tests move by driving or by placing the car.
 * Most tests read the HUD bars and task texts after advancing Host time, and most end by requiring
 * no logged errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    static GameManage G => GameManage.Instance;

    /// <summary>
    /// Car and level are set after Boot, since Boot resets the current level to 1, and before
    /// QuickChallenges starts the round.
    /// </summary>
    static UI_GameIng Round(int level = 1, string car = "Player_1")
    {
        World.Boot();
        PlayerPrefs.SetString("PlayerCar", car);
        GameManage.TheCurrentLevel = level;
        World.Click("QuickChallenges");
        return World.Find<UI_GameIng>();
    }

    /// <summary>
    /// x and z are world offsets from the car while y stays at the car's height; the prefab comes
    /// from the model folder under UIPath.Model_Pach.
    /// </summary>
    static Trace Spawn(string type, float x = 0, float z = 0) =>
        G.OnPoolObj(Resources.Load(UIPath.Model_Pach + type), G.Player.transform.position + new Vector3(x, 0, z), Quaternion.identity, null).GetComponent<Trace>();

    /// <summary>
    /// Without a position the object lands on the car itself, which is how pickups and buildings
    /// reach it.
    /// </summary>
    static void Put(string name, Vector3? at = null) { G.OnPoolObj(name, at ?? G.Player.transform.position, Quaternion.identity, null); Host.Step(); }

    /// <summary>
    /// A step between spawns lets each pursuer placed on the car count as a separate hit.
    /// </summary>
    static void Crash(int n) { for (int i = 0; i < n; i++) { Spawn("xinjingche"); Host.Step(); } }

    /// <summary>
    /// Only texts whose direct parent is a task bar instance are joined with "|", in hierarchy
    /// order.
    /// </summary>
    static string Tasks(UI_GameIng hud) => string.Join("|", hud.GetComponentsInChildren<Text>().Where(t => t.transform.parent.name == "UI_Taskbar(Clone)").Select(t => t.text));

    static float[] Bars(UI_GameIng hud) => new[] { hud.HpImage.fillAmount, hud.ShieldImage.fillAmount };

    /// <summary>
    /// Where(f =&gt; f) relies on Unity's boolean conversion to drop roots without a
    /// FloorController.
    /// </summary>
    static FloorController[] Tiles() => Host.Roots.Select(r => r.GetComponent<FloorController>()).Where(f => f).ToArray();

    static void AssertGrid()
    {
        // IDs 1 to 9 run row by row: for ID 6, (6-1)%3-1 = 1 and 1-(6-1)/3 = 0, so it lies 100
        // units along +x from the centre; ID 1 lies at (-100, 0, +100) and ID 5 on the centre
        // tile.
        Assert.Equal(Enumerable.Range(1, 9), Tiles().Select(f => f.ID).OrderBy(i => i));
        foreach (FloorController f in Tiles())
            Assert.True(G.Controllerfloor.transform.position + new Vector3((f.ID - 1) % 3 - 1, 0, 1 - (f.ID - 1) / 3) * 100 == f.transform.position);
    }

    /// <summary>Start: HUD, car bars, grid; pursuers 80 units out after the Interval.</summary>
    [Fact]
    public void Start()
    {
        // Level 4 with Player_4: one second in, the countdown reads 43, the score 1, and both bars
        // 0.465.
        UI_GameIng hud = Round(4, "Player_4");
        Host.Run(1);
        Assert.Equal("43", hud.CountdownTimeText.text);
        Assert.Equal("1", hud.ScoreText.text);
        Assert.Equal("生存45秒|达到分数:1/50|扣血小于:0/3", Tasks(hud));
        Assert.Equal(new[] { 0.465f, 0.465f }, Bars(hud));
        AssertGrid();
        Assert.Null(World.Find<Trace>());
        // No pursuer exists at the first check; four seconds later a missile and two cars stand 79
        // to 81 units from the car, sorted by name so spawn order does not matter.
        Host.Run(4);
        Trace[] traces = Host.Roots.Select(r => r.GetComponent<Trace>()).Where(t => t).ToArray();
        Assert.Equal("Missile xinjingche xinjingche", string.Join(" ", traces.Select(t => t.name).OrderBy(n => n)));
        Assert.All(traces, t => Assert.InRange(Vector3.Distance(t.transform.position, G.Player.transform.position), 79, 81));
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Drive: the stick turns the car; the edge tile entered becomes tile 5.</summary>
    [Fact]
    public void Drive()
    {
        Round();
        ETCJoystick stick = World.Find<ETCJoystick>();
        // Half a second of full right stick turns the car to a 90° yaw within one degree; it keeps
        // moving after release, and 3.5 s later the centre tile is at x = 100.
        stick.Steer(new Vector2(1, 0));
        Host.Run(0.5f);
        stick.Release();
        Assert.Equal(90, G.Player.transform.eulerAngles.y, 1);
        Host.Run(3.5f);
        Assert.True(new Vector3(100, 0, 0) == G.Controllerfloor.transform.position);
        AssertGrid();
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Pursuers: edge marker till it explodes; crashes smoke; hits cost shield, then health.</summary>
    [Fact]
    public void Pursuers()
    {
        UI_GameIng hud = Round(8);
        // The missile 40 units along +x places its Knob marker at x 360 on the HUD.
        Trace m = Spawn("Missile", 40);
        Host.Step();
        RectTransform knob = (RectTransform)hud.transform.Find("Knob");
        Assert.Equal(360, knob.anchoredPosition.x);
        // A building on the missile's spot disables both the missile and its marker.
        Put("Building_Village", m.transform.position);
        Assert.False(m.gameObject.activeSelf);
        Assert.False(knob.gameObject.activeSelf);
        // Both pursuers start on the same spot 30 units along -x; after the stepped frame each
        // carries an Effect2 child.
        Trace[] pair = { Spawn("xinjingche", -30), Spawn("xinjingche", -30) };
        Crash(1);
        Assert.All(pair, t => Assert.NotNull(t.transform.Find("Effect2")));
        // One hit empties the shield and leaves health at 0.318; a second takes health to 0.157,
        // and the task texts count one missile and one health loss.
        Assert.Equal(new[] { 0.318f, 0 }, Bars(hud));
        Crash(1);
        Assert.Equal(new[] { 0.157f, 0 }, Bars(hud));
        Assert.EndsWith("导弹:1/3|扣血小于:1/3", Tasks(hud));
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Combo: a pursuer in the ring; each second adds 1 + 2 and shows xN.</summary>
    [Fact]
    public void Combo()
    {
        UI_GameIng hud = Round(2);
        // A pursuer 11 units behind the car keeps the combo running: four seconds later the
        // counter reads X3 and the score 10.
        Spawn("xinjingche", 0, -11);
        Host.Run(4);
        Assert.Equal("X3", hud.Combo.text);
        Assert.Equal("10", hud.ScoreText.text);
        Assert.Contains("连击次数:3/3", Tasks(hud));
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Pickups count, add materials; Energy's pouch fills half the gauge.</summary>
    [Fact]
    public void Pickups()
    {
        UI_GameIng hud = Round();
        // Each Put steps once, so every pickup is taken before the next; the three materials each
        // rise by 1 and the pickup task stops at its 2/2 limit.
        foreach (string p in new[] { "Chip", "Steel", "Rubber", "Energy" }) Put(p);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { G.Chip, G.Steel, G.Rubber });
        Assert.Contains("拾取道具:2/2", Tasks(hud));
        float fill = hud.ImageFill.fillAmount;
        Host.Run(1);
        // Energy's effect shows over the next second as the gauge rising by more than half.
        Assert.True(hud.ImageFill.fillAmount > fill + 0.5f);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Skill: two pouches (key B) fill the gauge; heal, shield, invincible or Boom.</summary>
    [Theory]
    [InlineData("Player_1", 0.465f, 0.157f, false)]
    [InlineData("Player_2", 0.318f, 0.465f, false)]
    [InlineData("Player_3", 0.465f, 0.318f, true)]
    [InlineData("Player_4", 0.465f, 0.465f, false)]
    public void Skill(string car, float hp, float shield, bool invincible)
    {
        UI_GameIng hud = Round(1, car);
        World.Key(KeyCode.B);
        World.Key(KeyCode.B);
        Host.Run(1);
        Assert.Equal(new[] { hp, shield }, Bars(hud));
        Assert.Equal(invincible, G.Player.isOnInvincible);
        // A pursuer 7 units behind the car: only Player_4 gains a buf2 child, and with it the
        // pursuer is disabled and the car task reads 1/1.
        Trace t = Spawn("xinjingche", 0, -7);
        Host.Step();
        bool boom = car == "Player_4";
        Assert.Equal(boom, G.Player.transform.Find("buf2(Clone)") != null);
        Assert.Equal(boom, !t.gameObject.activeSelf);
        Assert.Contains(boom ? "车子:1/1" : "车子:0/1", Tasks(hud));
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Tasks: a type 6 limit stays yellow, the next bar moves up; a done task leaves.</summary>
    [Fact]
    public void FinishedTasks()
    {
        UI_GameIng hud = Round(5);
        Transform[] bars = hud.TaskList.Select(t => t.transform).ToArray();
        // Five buildings on level 5 leave the first bar's limit task yellow and the second bar at
        // y -170, with no task counted complete yet.
        for (int i = 0; i < 5; i++) Put("Building_Village");
        Assert.Equal("Yellow", bars[0].GetComponent<Image>().sprite.name);
        Assert.Equal(-170, bars[1].localPosition.y);
        Assert.Equal(0, UI_GameIng.Tasknum);
        for (int i = 0; i < 2; i++)
        {
            // Each missile gets one step to appear before a building is placed on it.
            Trace m = Spawn("Missile", 30);
            Host.Step();
            Put("Building_Village", m.transform.position);
        }
        // Two destroyed missiles mark the second bar done; a second later that bar is destroyed
        // while the first remains, and Tasknum is 1.
        Assert.Equal("game_03", bars[1].GetChild(1).GetComponent<Image>().sprite.name);
        Host.Run(1);
        Assert.True(bars[1] == null && bars[0] != null);
        Assert.Equal(1, UI_GameIng.Tasknum);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Pause, sound off, continue; BackHome leaves nothing; the next round counts only its tasks, a reused pursuer trails.</summary>
    [Fact]
    public void PauseAndBackHome()
    {
        UI_GameIng hud = Round();
        Spawn("xinjingche", 0, -20);
        Put("Chip");
        // After two paused seconds the pause panel is shown and the countdown reads 29; the car
        // position taken then must change during a second of play after Continue.
        Host.Pause(true);
        Host.Run(2);
        Assert.True(hud.PausePanel.activeSelf);
        Vector3 at = G.Player.transform.position;
        Assert.Equal("29", hud.CountdownTimeText.text);
        AudioSource sound = AudioManage.Instance.GetComponent<AudioSource>();
        // Audio shots do not grow while sound is off; after the second AudioBtn click one step
        // adds one shot.
        World.Click("AudioBtn");
        int shots = sound.shots.Count;
        World.Click("ContinueGameBtn");
        Host.Run(1);
        Assert.Equal(shots, sound.shots.Count);
        Assert.False(at == G.Player.transform.position);
        Host.Pause(true);
        World.Click("AudioBtn");
        Host.Step();
        Assert.Equal(shots + 1, sound.shots.Count);
        World.Click("BackHomeBtn");
        // BackHome must leave no HUD, car, tile or pursuer among the roots.
        Assert.True(!World.Find<UI_GameIng>() && !World.Find<PlayerControl>() && !World.Find<FloorController>() && !World.Find<Trace>());
        World.Click("QuickChallenges");
        // In the next round a pooled pursuer shows Effect3 active, and two chips bring Tasknum to
        // 1.
        Assert.True(Spawn("xinjingche", 0, -40).transform.Find("Effect3").gameObject.activeSelf);
        Put("Chip");
        Put("Chip");
        Assert.Equal(1, UI_GameIng.Tasknum);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Death: the panel drains; the video revives once; a second death loses; the next round may revive.</summary>
    [Fact]
    public void DeathAndRevive()
    {
        UI_GameIng hud = Round();
        // Three hits end health; 2.1 s later the revive fill has drained to 0.63 within two
        // decimals.
        Crash(3);
        Host.Run(2.1f);
        Assert.Equal(0.63f, hud.FillImage.fillAmount, 2);
        // Reviving hides the panel, restores the bars to 0.318 and 0.157, grants invincibility and
        // keeps the round underway.
        World.Click("ResurgenceBtn");
        Assert.False(hud.ResurgencePanel.activeSelf);
        Assert.Equal(new[] { 0.318f, 0.157f }, Bars(hud));
        Assert.True(G.Player.isOnInvincible);
        Assert.Equal(Game_Status.Underway, G.GameStatus);
        // After 3.1 s three more hits end the round as a loss.
        Host.Run(3.1f);
        Crash(3);
        Assert.Equal(Game_Status.Lose, G.GameStatus);
        Host.Run(1.1f);
        World.Click("AgainBtn");
        // Again builds a new HUD, so it must be found again; its revive panel appears, and after 3
        // s untouched the round is lost.
        hud = World.Find<UI_GameIng>();
        Crash(3);
        Host.Run(1.1f);
        Assert.True(hud.ResurgencePanel.activeSelf);
        Host.Run(3);
        Assert.Equal(Game_Status.Lose, G.GameStatus);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>Each of the eight edge tiles becomes tile 5 of an intact grid; so does the one a car turns into off a tile border.</summary>
    [Fact]
    public void TheGridFollowsTheCar()
    {
        Round();
        // Placing the car on each edge tile makes that tile the centre after one step, with the
        // grid rebuilt around it.
        foreach (int id in new[] { 1, 2, 3, 4, 6, 7, 8, 9 })
        {
            FloorController tile = Tiles().First(f => f.ID == id);
            G.Player.transform.position = tile.transform.position;
            Host.Step();
            Assert.Equal(tile, G.Controllerfloor);
            AssertGrid();
        }
        ETCJoystick stick = World.Find<ETCJoystick>();
        // Driving left, then placing the car 49 units along +z, just inside the 50-unit half
        // width, and steering down must still leave the car within 50 units of the centre on both
        // axes.
        stick.Steer(new Vector2(-1, 0));
        Host.Run(0.3f);
        G.Player.transform.position = G.Controllerfloor.transform.position + new Vector3(0, 0, 49);
        Host.Run(1);
        stick.Steer(new Vector2(0, -1));
        Host.Run(2);
        Vector3 d = G.Player.transform.position - G.Controllerfloor.transform.position;
        Assert.True(Mathf.Abs(d.x) < 50 && Mathf.Abs(d.z) < 50);
    }
}
