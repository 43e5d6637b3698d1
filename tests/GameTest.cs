using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Each test starts a fresh game: no objects, its own PlayerPrefs file, the start's scenes, the log kept.
[Collection("Game")]
public abstract class GameTest
{
    static List<string> log;
    protected readonly List<string> Log = new List<string>();
    static GameTest() => Host.Log += s => log?.Add(s);
    protected GameTest()
    {
        Host.Reset();
        Host.PrefsPath = Path.GetTempFileName();
        log = Log;
        Scenes.Register();
    }
}
