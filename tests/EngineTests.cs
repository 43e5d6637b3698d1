/*
 * Checks, through the game's own scripts, that reloading the menu scene keeps the first singleton
 * managers and wakes the new home, and that button presses follow coroutine timing. Each test
 * starts from the menu through GameTest, drives the game with Program.Command and lets time pass
 * with Host.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine behaviours the scripts rest on, through the scripts.
[Collection("Game")]
public class EngineTests : GameTest
{
    /// <summary>
    /// Finds every live object of type T and fails unless exactly one exists, which proves the
    /// reload made no second copy.
    /// </summary>
    static T One<T>() where T : Object => Assert.Single(Object.FindObjectsOfType<T>());

    [Fact]
    public void ReloadKeepsFirstManagersAndAwakesTheNewHome()
    {
        Menu();
        var kept = new Object[] { BBPlayerPref.Instance, BBAchievments.Instance, DontDestroyForManagersRoot.main };
        SceneManager.LoadScene("SceneMenu");
        Host.Run(1);
        Assert.Equal(kept, new Object[] { One<BBPlayerPref>(), One<BBAchievments>(), One<DontDestroyForManagersRoot>() });
        Assert.Same(kept[2], DontDestroyForManagersRoot.main);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Managers");
        Assert.True(HomeManager.Instance);
        Program.Command("press HomeManager callAPage Settings");
        Assert.Contains("pages: Settings", Program.Show());
    }

    [Fact]
    public void ButtonWaitsForClickSoundAndTheCoroutineNamedCheckButtonState()
    {
        Menu();
        int Clicks() => Log.Count(l => l == "track: Home/AppOfTheDay/Click");
        Program.Command("press HomeManager GameService_TryToConnect"); // starts check_buttonState (0.5 s)
        Host.Run(0.25f);
        Program.Command("press HomeManager callAppOfDay"); // stops it, waits for the click (0.5 s)
        Host.Run(0.35f);
        // The second press came at 0.25 s, so its click lands at 0.75 s: none is logged by 0.6 s,
        // and one is logged by 1.0 s.
        Assert.Equal(0, Clicks());
        Program.Command("press HomeManager callAppOfDay"); // ignored: the stopped coroutine cleared nothing
        Host.Run(0.4f);
        Assert.Equal(1, Clicks());
        Program.Command("press HomeManager callAppOfDay"); // ignored: check_buttonState still waits
        Host.Run(1);
        Assert.Equal(1, Clicks());
        Program.Command("press HomeManager callAppOfDay");
        Host.Run(0.6f);
        Assert.Equal(2, Clicks());
    }
}
