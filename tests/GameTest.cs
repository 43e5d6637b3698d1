using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts a fresh game: no objects, its own PlayerPrefs file (deleted after), the start's scenes, the log kept.
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    static List<string> log;
    protected readonly List<string> Log = new List<string>();
    static GameTest() => Host.Log += s => log?.Add(s);
    protected GameTest()
    {
        Host.PrefsPath = Path.GetTempFileName();
        Host.Reset();
        log = Log;
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        Host.Reset();
        File.Delete(Host.PrefsPath);
    }

    protected static void Menu() { Host.LoadFirst("SceneMenu"); Host.Run(1); }

    protected static void Cmd(string line, float wait = 0.5f)
    {
        Program.Command(line);
        Host.Run(wait);
    }

    // Plays level n (1-based) from home through the level selector, the levels before it (and the first) won, its tutorial done;
    // skips its cutscene and the intro.
    protected static void Play(int n, bool skip = true)
    {
        for (int l = 0; l < Math.Max(n - 1, 1); l++) PlayerPrefs.SetInt("starPerLevel" + l, 1);
        PlayerPrefs.SetInt("LevelTutoLocker4", 1);
        Menu();
        Cmd("press HomeManager launchPlay", 1);
        Cmd("tap Level" + n.ToString("D3") + "(Clone)", 1);
        if (Host.ActiveScene.StartsWith("SceneCutscene")) Cmd("key Escape", 1);
        Assert.Equal(("SceneGame", n - 1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        if (skip) Cmd("key Escape");
    }

    // The current page of the scene's UI server, and whether a page (by object or page name) is shown.
    static UIServerNix UI => UnityEngine.Object.FindObjectOfType<UIServerNix>();
    protected static string Page => UI._currentPage;
    protected static bool Shown(string page) => UI.GetComponentsInChildren<CPanelNix>().Any(p => p.page == page || p.name == page);
    protected static bool Playing(string clip) => SoundEventManager.I.Playing().Contains(clip);
    protected static string UnlockId => PluginScript.Instance.listInApp[0].identifier;
}
