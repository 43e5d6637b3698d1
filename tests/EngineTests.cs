using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine behaviours the scripts rest on, through the scripts.
[Collection("Game")]
public class EngineTests : GameTest
{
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

    [Fact]
    public void IceExplosionDestroysItsPartsAfterTheirDelays()
    {
        var parent = Scenes.Go("Ice");
        var ice = Scenes.Add<IceExplosion>("Explosion", parent.transform);
        foreach (var f in typeof(IceExplosion).GetFields())
            f.SetValue(ice, Scenes.Go(f.Name, ice.transform).AddComponent<BoxCollider>().gameObject);
        Host.Run(0.6f);
        Assert.True(ice.Cube6.GetComponent<Collider>().isTrigger);
        Host.Run(2.3f);
        Assert.True(ice.Cube1 && ice.CubeMiddle);
        Host.Run(0.2f);
        Assert.True(!ice.Cube1 && ice.CubeMiddle);
        Host.Run(2);
        Assert.True(!ice.CubeMiddle && ice);
        Host.Run(1);
        Assert.True(!ice && parent);
        Host.Run(2);
        Assert.False(parent);
    }

    [Fact]
    public void InstantiatedCagePointsAtItsOwnBubble()
    {
        var prefab = Host.Prefab(Scenes.Go("Cage"));
        var cage = prefab.AddComponent<BouncingBBCage>();
        cage.BB = Scenes.Go("BB", prefab.transform);
        cage.moveForward = true;
        var copy = Object.Instantiate(cage);
        Assert.Same(copy.transform.GetChild(0).gameObject, copy.BB);
        copy.BB.transform.position = Vector3.down * 21;
        copy.BBByeBye();
        cage.BBByeBye();
        Host.Frame();
        Assert.True(!copy && cage && cage.BB);
    }
}
