using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Levels, the level selector and choosing a level, from the home scene as a user goes.
[Collection("Game")]
public class LevelTests : GameTest
{
    // Opens the level selector from home, with these levels (0-based) already won.
    static void OpenSelector(params int[] won)
    {
        foreach (int l in won) PlayerPrefs.SetInt("starPerLevel" + l, 1);
        Menu();
        Program.Command("press HomeManager launchPlay");
        Host.Run(1);
        Assert.Equal("LevelSelector 1", Host.ActiveScene);
    }

    static LevelSelectorCube Cube(int level) => (LevelSelectorCube)Resources.FindObjectsOfTypeAll(typeof(LevelSelectorCube))
        .Single(o => o.name == "Level" + level.ToString("D3") + "(Clone)");

    static float ScreenX(Transform t) => Camera.main.WorldToScreenPoint(t.position).x;

    [Fact]
    public void MapOpensOnTheWorldOfTheFirstLevelWithoutStarShowingTheWorldsInView()
    {
        OpenSelector(Enumerable.Range(0, 20).ToArray());
        LevelSelectorBG[] map = LevelSelectorManager.Instance.map;
        Assert.Equal(Enumerable.Range(1, 12).Select(i => "World" + i.ToString("D3")), map.Select(w => w.name));
        for (int i = 1; i < 12; i++)
            Assert.Equal(map[i - 1].transform.Find("Right").position.x, map[i].transform.Find("Left").position.x, 3);
        Assert.InRange(ScreenX(map[2].reperes[0].transform), -20, 0);
        Assert.InRange(ScreenX(map[2].reperes[1].transform), 0, Screen.width);
        Assert.Equal(new[] { false, true, true, false }, map.Skip(1).Take(4).Select(w => w.transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal(21, Resources.FindObjectsOfTypeAll(typeof(LevelSelectorCube)).Count(c => c.name.Contains("(Clone)")));
        Assert.Same(map[2].transform.Find("Map/Point1"), Cube(21).transform.parent);
    }

    [Fact]
    public void MapScrollIsBroughtBackWithinItsEnds()
    {
        OpenSelector(0);
        LevelSelectorBG[] map = LevelSelectorManager.Instance.map;
        Assert.InRange(ScreenX(map[1].reperes[0].transform), -20, 0);
        RectTransform content = LevelSelectorManager.Instance.content;
        content.position += new Vector3(40, 0, 0);
        Host.Run(2);
        Assert.InRange(ScreenX(map[1].reperes[0].transform), -20, 0);
        content.position -= new Vector3(720, 0, 0);
        Host.Run(3);
        Assert.InRange(ScreenX(map[10].reperes[1].transform), Screen.width, Screen.width + 20);
        Assert.True(map[10].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(map[1].transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void DragBringsWorldOneBackWhereLevelOnePlaysItsCutsceneFirst()
    {
        OpenSelector(Enumerable.Range(0, 20).ToArray());
        Assert.False(GameObject.Find("Level001(Clone)"));
        Program.Command("drag 100 100 1100 100");
        Host.Run(3);
        Program.Command("tap Level001(Clone)");
        Host.Run(1);
        Assert.Equal(("SceneCutsceneScaffold", 0), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
    }

    [Fact]
    public void LevelsAreReadFromTheLevelFilesWithTutorialsAndCutscenes()
    {
        Host.LoadFirst("SceneMenu");
        var lm = LevelsManagerPrefab.Instance;
        Assert.Equal((21, -1, false), (lm.LevelList.Count, lm.lvToLoad, lm.isTuto));
        Assert.Equal(("Level001", "Level 1", "Level021"), (lm.LevelList[0].fileName, lm.LevelList[0].levelName, lm.LevelList[20].fileName));
        Assert.Equal(new[] { 1, 4 }, Enumerable.Range(0, 21).Where(i => lm.LevelList[i].nbTuto != 0));
        Assert.Equal(new[] { "SceneCutsceneScaffold", "SceneCutsceneSmallIsland", "SceneCutsceneTrain" },
            lm.LevelList.Where(l => l.nbCinematic != 0).Select(l => lm.cinematicName[l.nbCinematic]));
        Assert.All(lm.LevelList, l => Assert.True(l.sceneObjects.Any(o => o.name.Contains("Monster")) && l.sceneObjects.Any(o => o.name == "CageWood")));
        Assert.Contains(lm.LevelList[2].sceneObjects, o => o.name == "TriangleMonster" && o.HatType == BBMonster.enumHatType.White);
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMenu");
        Host.Run(1);
        Assert.Same(lm, Assert.Single(UnityEngine.Object.FindObjectsOfType<LevelsManagerPrefab>()));
        Assert.Same(lm, LevelsManagerPrefab.Instance);
    }

    [Fact]
    public void CubeShowsItsStarsAndIsLockedUntilThePreviousLevelIsWonOrPastTwentyByVideo()
    {
        PlayerPrefs.SetInt("starPerLevel1", 2);
        PlayerPrefs.SetInt("starPerLevel19", 3);
        OpenSelector(0);
        Assert.Equal(new[] { true, true, false }, Cube(2).stars.Select(s => s.activeSelf));
        Assert.Equal(new[] { (false, false), (false, false), (false, false), (true, false), (false, true) },
            new[] { 1, 2, 3, 4, 21 }.Select(l => (Cube(l).isLocked, Cube(l).isLockByVideo)));
        Assert.True(Cube(21).videoImage.gameObject.activeSelf);
        Assert.False(Cube(20).videoImage.gameObject.activeSelf);
    }

    [Fact]
    public void TapOnAPlayableLevelLoadsItThroughLoadingBuilt()
    {
        OpenSelector(0, 1);
        Program.Command("tap Level003(Clone)");
        Host.Run(1);
        Assert.Equal("SceneGame", Host.ActiveScene);
        Assert.Contains("Scene loaded: Loading", Log);
        Assert.Equal((2, false), (LevelsManagerPrefab.Instance.lvToLoad, LevelsManagerPrefab.Instance.isTuto));
        var m = GameObject.Find("TriangleMonster");
        Assert.Equal((new Vector3(-4, 2, 8), BBMonster.enumHatType.White), (m.transform.position, m.GetComponent<BBMonster>().hatType));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BBMonster>().Length);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "CageWood");
    }

    [Fact]
    public void TapOnALockedLevelIsRefused()
    {
        OpenSelector(0);
        Program.Command("tap Level003(Clone)");
        Host.Run(1);
        Assert.Equal(("LevelSelector 1", -1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        Assert.Contains("Level 3 is locked", Log);
    }

    [Fact]
    public void TutorialNotDoneIsPlayedInSceneTutoFromItsTutorialFile()
    {
        OpenSelector(0);
        Program.Command("tap Level002(Clone)");
        Host.Run(1);
        Assert.Equal(("SceneTuto", 1, true), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad, LevelsManagerPrefab.Instance.isTuto));
        var m = Assert.Single(UnityEngine.Object.FindObjectsOfType<BBMonster>());
        Assert.Equal(("TriangleMonster", true), (m.name, m.isTutoTarget));
    }

    [Fact]
    public void TutorialDoneIsPlayedInSceneGame()
    {
        PlayerPrefs.SetInt("LevelTutoLocker4", 1);
        OpenSelector(0);
        Program.Command("tap Level002(Clone)");
        Host.Run(1);
        Assert.Equal(BBPlayerPref.enumSceneToLoad.game, BBPlayerPref.Instance.sceneNeedToLoad);
        Assert.Equal(("SceneGame", 1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
    }

    [Fact]
    public void TapTakenByTheUIChoosesNoLevel()
    {
        OpenSelector(0);
        Vector3 at = Camera.main.WorldToScreenPoint(Cube(1).transform.position);
        Host.Tap(at);
        Host.Frame();
        Camera.main.GetComponent<LevelSelectorCamera2>().tapOnUI();
        Host.Run(1);
        Assert.Equal(("LevelSelector 1", -1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        Host.Tap(at);
        Host.Run(0.1f);
        Assert.Equal(0, LevelsManagerPrefab.Instance.lvToLoad);
    }

    [Fact]
    public void UnlockAllLevelsFailsAsTheStoreNeverPays()
    {
        PlayerPrefs.SetInt("starPerLevel19", 1);
        OpenSelector(0);
        Program.Command("press LvSelectUIManager tryToUnlockAllLevel false");
        Host.Run(1);
        Assert.Contains("track: LevelSelector/InApp/" + UnlockId + "/PurchaseFailed", Log);
        Assert.Contains("pages: Alert", Program.Show());
        Assert.Equal("The store is not ready yet.", GameObject.Find("AlertText").GetComponent<Text>().text);
        Assert.False(BBPlayerPref.Instance.allLevelsUnlock.val);
        Assert.True(Cube(21).isLockByVideo);
        Program.Command("key Escape");
        Host.Run(1);
        Program.Command("tap Level021(Clone)"); // taken by the alert (tapOnUI), as its button's tap would be
        Program.Command("tap Level021(Clone)");
        Host.Run(1);
        Assert.Equal(("LevelSelector 1", -1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        Assert.Single(Log, "Level 21 is locked by video: no video ad here");
    }

    [Fact]
    public void UnlockAllLevelsWithoutPricesSaysNotReady()
    {
        PluginScript.Instance.listInApp[0].storePrice = null;
        OpenSelector(0);
        Assert.False(GameObject.Find("UnlockPrice"));
        Program.Command("press LvSelectUIManager tryToUnlockAllLevel false");
        Host.Run(1);
        Assert.Contains("track: LevelSelector/InApp/TryBuy/" + UnlockId + "/NotReady", Log);
        Assert.DoesNotContain(Log, l => l.StartsWith("PluginScript: showBuyFeature"));
        Assert.Contains("pages: Alert", Program.Show());
    }

    [Fact]
    public void PaidStoreUnlocksAllLevels()
    {
        PlayerPrefs.SetInt("starPerLevel19", 1);
        OpenSelector(0);
        PluginScript.Instance.transaction(true, PluginProps.InAppType.InAppBuyed, UnlockId);
        Assert.True(BBPlayerPref.Instance.allLevelsUnlock.val);
        Assert.False(GameObject.Find("BtnUnlockLevels"));
        Assert.False(Cube(21).isLockByVideo || Cube(21).videoImage.gameObject.activeSelf);
        Program.Command("tap Level021(Clone)");
        Host.Run(1);
        Assert.Equal(("SceneCutsceneTrain", 20), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        OpenSelector();
        Assert.False(GameObject.Find("BtnUnlockLevels"));
        Assert.False(Cube(21).isLockByVideo);
    }

    [Fact]
    public void EscapeClosesThePopupThenThePageThenGoesHome()
    {
        PlayerPrefs.SetInt("starPerLevel19", 1);
        OpenSelector(0);
        Program.Command("tap Level021(Clone)");
        Assert.Contains("Level 21 is locked by video: no video ad here", Log);
        Assert.True(GameObject.Find("PopupNoVieoAvaible"));
        Host.Run(1);
        Program.Command("key Escape");
        Host.Run(1);
        Assert.False(GameObject.Find("PopupNoVieoAvaible"));
        Program.Command("press LvSelectUIManager callAPage Shop");
        Host.Run(1);
        Assert.Contains("pages: Shop", Program.Show());
        Assert.Equal("Shop", GameObject.Find("ShopName").GetComponent<Text>().text);
        Program.Command("key Escape");
        Host.Run(1);
        Assert.Contains("pages: LvSelectUI", Program.Show());
        GameObject.Find("LvSelectUIManager").GetComponent<LvSelectUIManager>().showAlert("Hello");
        Host.Run(1);
        Assert.Contains("pages: Alert", Program.Show());
        Program.Command("key Escape");
        Host.Run(1);
        Assert.Contains("pages: LvSelectUI", Program.Show());
        Program.Command("key Escape");
        Host.Run(1);
        Assert.Equal("SceneMenu", Host.ActiveScene);
    }

    [Fact]
    public void LoadingManagerLoadLevelGoesThroughLoadingKeepingTheLevels()
    {
        PlayerPrefs.SetInt("starPerLevel0", 1);
        Menu();
        var lm = LevelsManagerPrefab.Instance;
        LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.LevelSelector);
        Host.Frame();
        Assert.Equal(("Loading", LoadingManager.enumSceneToLoad.LevelSelector), (Host.ActiveScene, GlobalManager.Instance.sceneToLoad));
        Assert.Same(lm, LevelsManagerPrefab.Instance);
        new GameObject("LoadingManager").AddComponent<LoadingManager>();
        Host.Run(1);
        Assert.Equal("LevelSelector 1", Host.ActiveScene);
        lm.KillMeIfIamFamous(true);
        Host.Frame();
        Assert.False(LevelsManagerPrefab.Instance);
    }
}
