// The start: builds scene "0" (Entrance) and scene "1" (in place of the Unity scene, which is not part of the
// source), runs the frame loop and reads typed commands, one a line, from a SCRIPT file or standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Loaded in this order into GameManage.BuildingList from UIPath.Model_Pach. Repeated names
    /// stay as separate entries, but GameManage.OnPoolObj by name takes the first entry of a name.
    /// </summary>
    public static readonly string[] BuildingList =
    {
        "Building_City", "Building_City", "Building_City", "Building_City", "Building_City", "Building_City",
        "Chip", "Steel", "Rubber", "Energy", "Building_Village", "Building_Village", "Energy", "Chip",
    };

    /// <summary>Empties the world and registers the two scenes, then loads scene "0".</summary>
    public static void Boot()
    {
        Host.Reset();
        Host.Scenes["0"] = () => new GameObject("Entrance").AddComponent<Entrance>();
        Host.Scenes["1"] = SceneOne;
        // Scene "0" is run straight away, so the Entrance object exists before Main loads the
        // prefs file and runs the first frames.
        Host.Scenes["0"]();
    }

    /// <summary>
    /// The Canvas and its UIManager come before GameManage, whose Start pushes the home panel
    /// through UIManager.Instance. The AudioSource is added before AudioManage, whose Start and
    /// Play fetch it from the same object.
    /// </summary>
    static void SceneOne()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<UIManager>();
        GameManage gm = new GameObject("GameManage").AddComponent<GameManage>();
        gm.BuildingList = BuildingList.Select(n => Resources.Load<GameObject>(UIPath.Model_Pach + n)).ToList();
        DataRead data = new GameObject("DataRead").AddComponent<DataRead>();
        // GameManage and PlayerControl later read checkpointTableRoot, eventTableRoot and carRoot
        // from this DataRead.
        data.Pach_name.AddRange(new[] { "CheckpointTable", "Task", "EventTable", "Car" });
        GameObject audio = new GameObject("AudioManage");
        AudioSource music = audio.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("LoadOnDemand/Audio/Music");
        music.loop = true;
        AudioManage am = audio.AddComponent<AudioManage>();
        // The clips are named "0" to "6", so a clip's list position equals the index
        // AudioManage.Play takes.
        for (int i = 0; i < 7; i++) am.AudioClips.Add(Resources.Load<AudioClip>("LoadOnDemand/Audio/" + i));
    }

    /// <summary>The active button whose name, or path tail, is NAME; the one drawn last wins.</summary>
    public static Button FindButton(string name)
    {
        // Matches a button's own name or the tail of its slash path, so "Home/Start" finds a
        // button whose path ends "/Home/Start", while "art" does not match "Start". With several
        // matches, the last in root and child order is returned.
        return Host.Roots.SelectMany(r => r.GetComponentsInChildren<Button>()).LastOrDefault(b => b.name == name || PathOf(b.transform).EndsWith("/" + name));
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string prefs = null, script = null;
        // "--prefs FILE" and "--seed N" take the next argument, which throws when it is missing.
        // Any other argument is the script path, and the last one wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
            else script = args[i];
        }
        Boot();
        if (prefs != null) PlayerPrefs.LoadFile(prefs);
        Host.Run(0.5f);
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        string line;
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Words are split on spaces with empties dropped, so blank lines are skipped. The rest
            // is rejoined with single spaces, so "click  Start   Game" gives NAME "Start Game".
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Command(w, string.Join(" ", w.Skip(1)));
        }
        if (Host.QuitRequested) Console.WriteLine("(the game quit)");
        if (prefs != null) PlayerPrefs.SaveFile(prefs);
        Console.WriteLine(Host.Errors + " errors logged");
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Command(string[] w, string rest)
    {
        ETCJoystick stick = Host.Roots.SelectMany(r => r.GetComponentsInChildren<ETCJoystick>()).FirstOrDefault();
        switch (w[0])
        {
            // Click still advances with Host.Step when no button was found or the button was
            // disabled.
            case "click":
                Button b = FindButton(rest);
                if (b == null) Console.WriteLine("no active button " + rest);
                else if (!b.Click()) Console.WriteLine("(button disabled)");
                Host.Step();
                break;
            case "key":
                // KeyCode names match case-insensitively; an unknown name throws.
                Input.Press(Enum.Parse<KeyCode>(w[1], true));
                Host.Step();
                break;
            case "steer":
            case "release":
                // Steer takes X and Y as floats. Both steer and release need a joystick, and
                // without one they print "no joystick" and do not step.
                if (stick == null) { Console.WriteLine("no joystick"); break; }
                if (w[0] == "steer") stick.Steer(new Vector2(F(w[1]), F(w[2]))); else stick.Release();
                Host.Step();
                break;
            case "wait": Host.Run(F(w[1])); break;
            case "pause": Host.Pause(true); Host.Step(); break;
            case "resume": Host.Pause(false); Host.Step(); break;
            case "show": Console.Write(Screen()); break;
            case "prefs":
                foreach (var p in PlayerPrefs.All) Console.WriteLine("  " + p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                break;
            // This only sets the flag; Main's loop checks it before reading the next line, and the
            // prefs file is still saved afterwards.
            case "quit": Host.QuitRequested = true; break;
            default: Console.WriteLine("commands: click NAME, key KEYCODE, steer X Y, release, wait SECONDS, pause, resume, show, prefs, quit"); break;
        }
    }

    /// <summary>The screen as text: the UI tree, then the world.</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        // Only an active object named "Canvas" is found; without one, the UI part is empty.
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null) Ui(canvas.transform, 0, sb);
        GameManage gm = GameManage.Instance;
        if (gm == null) return sb.ToString();
        sb.AppendLine("world: status " + gm.GameStatus + ", level " + GameManage.TheCurrentLevel + ", round materials chip " + gm.Chip + " steel " + gm.Steel + " rubber " + gm.Rubber);
        if (gm.Player != null)
        {
            Transform p = gm.Player.transform;
            sb.AppendLine("  player " + p.name + " at " + Xz(p.position) + " heading " + p.eulerAngles.y.ToString("F0") + (gm.Player.isOnInvincible ? " invincible" : ""));
        }
        // Inactive roots are left out. A root with Trace is listed as a pursuer with its child
        // names, and a root with FloorController is listed as a tile with each child collider,
        // with "Prop" tags marked as pickups.
        foreach (GameObject root in Host.Roots.Where(r => r.activeInHierarchy))
        {
            if (root.GetComponent<Trace>() != null)
                sb.AppendLine("  pursuer " + root.name + " at " + Xz(root.transform.position) + (gm.Player != null ? " distance " + Vector3.Distance(root.transform.position, gm.Player.transform.position).ToString("F0") : "")
                    + string.Concat(root.GetComponentsInChildren<Transform>().Where(c => c != root.transform).Select(c => "; " + c.name)));
            FloorController f = root.GetComponent<FloorController>();
            if (f == null) continue;
            var things = f.GetComponentsInChildren<Collider>().Where(c => c.gameObject != root).Select(c => (c.tag == "Prop" ? "pickup " : "") + c.name + " " + Xz(c.transform.position));
            sb.AppendLine("  tile " + f.ID + " at " + Xz(root.transform.position) + string.Concat(things.Select(t => "; " + t)));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Gives the ground position only: y is dropped and x and z are rounded to whole units, so
    /// (12.6, 3, 4.2) gives "(13, 4)".
    /// </summary>
    static string Xz(Vector3 v) { return "(" + v.x.ToString("F0") + ", " + v.z.ToString("F0") + ")"; }

    static void Ui(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        // Enabled buttons print in brackets, with two spaces of indent per depth.
        string line = new string(' ', depth * 2) + (button != null && button.enabled ? "[" + t.name + "]" : t.name);
        // Newlines are escaped so each object stays on one output line.
        if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"" + Colour(text.color);
        if (image != null && image.enabled)
        {
            if (image.sprite != null) line += " sprite=" + image.sprite.name;
            if (image.fillAmount < 1) line += " fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture);
            line += Colour(image.color);
        }
        if (image != null && !image.enabled) line += " (image off)";
        sb.AppendLine(line);
        foreach (Transform child in Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray()) Ui(child, depth + 1, sb);
    }

    /// <summary>
    /// The cases are tried in order with exact comparisons. Alpha 0 gives " clear". White gives
    /// nothing, or " alpha=0.50" for (1,1,1,0.5). Mid-grey 0.5 gives " grey", pure red gives "
    /// red", and anything else prints Color's own text.
    /// </summary>
    static string Colour(Color c)
    {
        if (c.a == 0) return " clear";
        if (c.r == 1 && c.g == 1 && c.b == 1) return c.a < 1 ? " alpha=" + c.a.ToString("F2", CultureInfo.InvariantCulture) : "";
        if (c.r == 0.5f && c.g == 0.5f && c.b == 0.5f) return " grey";
        if (c == Color.red) return " red";
        return " " + c;
    }
}
