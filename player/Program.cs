// The start: builds "SceneMenu", runs frames and reads typed commands standing in for the touch
// screen and the phone's keys (see README). The log is printed as it happens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs until Host.QuitRequested, end of input, or a "quit" line, then saves PlayerPrefs and
    /// returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        int i = Array.IndexOf(args, "--prefs");
        // A trailing "--prefs" with no path after it is ignored.
        if (i >= 0 && i + 1 < args.Length) Host.PrefsPath = args[i + 1];
        Scenes.Register();
        Host.LoadFirst("SceneMenu");
        // Runs one second of frames before reading the first command.
        Host.Run(1f);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            // A failing command prints "? " and its message, and the loop goes on.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
        PlayerPrefs.Save();
        return 0;
    }

    public static void Command(string line)
    {
        // Splits on spaces and drops empty parts, so "press  A  B" gives three words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "press":
                // GameObject.Find only finds active objects. The words after the method are joined
                // back into one argument for Arg.
                GameObject target = GameObject.Find(w[1]) ?? throw new Exception("no active object " + w[1]);
                target.SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w.Skip(3))) : null);
                Host.Frame();
                break;
            case "key":
                // The key name is matched case-insensitively, so "escape" works as well as
                // "Escape".
                Host.Key(Enum.Parse<KeyCode>(w[1], true));
                Host.Frame();
                break;
            case "tap":
                // With two more words they are screen x and y. With one, the named active object's
                // position is projected through Camera.main to the screen.
                Vector3 at = w.Length > 2 ? new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0)
                    : Camera.main.WorldToScreenPoint((GameObject.Find(w[1]) ?? throw new Exception("no active object " + w[1])).transform.position);
                Host.Tap(at);
                // Each tap or drag runs one frame's worth of time.
                Host.Run(Host.FrameTime);
                break;
            case "drag":
                Host.Drag(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0), new Vector3(float.Parse(w[3]), float.Parse(w[4]), 0));
                Host.Run(Host.FrameTime);
                break;
            case "wait": Host.Run(float.Parse(w[1])); break;
            case "pause": Host.Pause(true); Host.Frame(); break;
            case "resume": Host.Pause(false); Host.Frame(); break;
            case "show": Console.WriteLine(Show()); break;
            // Unknown words throw, so Main prints this usage text.
            default: throw new Exception("commands: press <object> <method> [arg], key <KeyCode>, tap <x> <y> | tap <object>, drag <x1> <y1> <x2> <y2>, wait <seconds>, pause, resume, show, quit");
        }
    }

    // A number, a bool, the UI control (a Toggle...) of the active object of that name, or the text.
    static object Arg(string s) => int.TryParse(s, out int i) ? i : bool.TryParse(s, out bool b) ? b : float.TryParse(s, out float f) ? f
        : (object)GameObject.Find(s)?.GetComponent<Selectable>() ?? s;

    // The active scene, the UI pages shown, the texts shown, the sounds heard, coins and stars.
    public static string Show()
    {
        // For each UIServer, lists its current page and the names of its other panels.
        // GetComponentsInChildren without includeInactive skips inactive ones, so only shown
        // panels are listed.
        var pages = UnityEngine.Object.FindObjectsOfType<UIServerNix>().Select(u => u._currentPage + " (over: "
            + string.Join(", ", u.GetComponentsInChildren<CPanelNix>().Select(p => p.name).Where(n => n != u._currentPage)) + ")");
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + ": " + t.text);
        var pref = BBPlayerPref.Instance;
        var levels = LevelsManagerPrefab.Instance;
        int stars = 0;
        // Stars are counted only when both singletons exist. Math.Max makes a negative per-level
        // entry count as 0.
        if (pref && levels) for (int l = 0; l < levels.LevelList.Count; l++) stars += Math.Max(0, pref.starPerLevel[l]);
        return "scene: " + Host.ActiveScene + "\npages: " + string.Join("; ", pages) + "\ntexts: " + string.Join(" | ", texts)
            + "\nsounds: " + string.Join(", ", SoundEventManager.I.Playing()) + (pref ? "\ncoins: " + pref.Coins.val + ", stars: " + stars : "");
    }
}
