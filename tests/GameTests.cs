/*
 * Plays whole levels the way a player does. GameTest.Play walks from home through the selector and
 * any cutscene into SceneGame, then taps, keys and presses fire bubbles, pause, retry and change
 * pages, while Host.Run lets physics and coroutines play out. Assertions read the UI page, the
 * monster icons, the sounds playing and the BBPlayerPref, BBAchievments and LevelsManagerPrefab
 * singletons. The helper properties turn the scene into strings and counts, so most checks compare
 * one tuple.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Playing a level ("SceneGame"): firing, monsters and cages, winning and losing, its pages; as a user goes.
[Collection("Game")]
public class GameTests : GameTest
{
    // Wins level 1 (two cages) by knocking its monster off the world.
    static void Win1()
    {
        Play(1);
        // The long wait gives the hit monster time to fall off the world and the win page time to
        // open.
        Cmd("tap CubeMonster", 15);
        Assert.Equal("WinPanel", Page);
    }

    /// <summary>
    /// Each child transform of GameManager's MonsterPanel, in panel order; Icons reads the text
    /// under each one, inactive children included through the true flag, such as x1 before a kill
    /// and x0 after it.
    /// </summary>
    static Transform[] MonsterIcons => GameManager.Instance.MonsterPanel.Cast<Transform>().ToArray();
    static string[] Icons => MonsterIcons.Select(i => i.GetComponentInChildren<Text>(true).text).ToArray();
    /// <summary>
    /// Counts the live BBScriptFire objects, so after a tap it tells whether that tap fired
    /// anything.
    /// </summary>
    static int Shots => Object.FindObjectsOfType<BBScriptFire>().Length;

    [Fact]
    public void LevelStartsWithItsLabelMonsterIconsAndTheIntroThatEscapeSkips()
    {
        // Passing skip as false leaves the intro running, so its page and the level label can be
        // checked.
        Play(3, false);
        Assert.Equal(("SkipIntro", "Level : 3"), (Page, GameManager.Instance.LvDisplay.text));
        Assert.Equal(new[] { "x1", "x1", "x1" }, Icons);
        Assert.Equal(new[] { "Cube", "Triangle", "Baril" }, MonsterIcons.Select(i => i.GetComponentInChildren<Image>(true).sprite.name));
        Cmd("key Escape");
        Assert.Equal("GameUI", Page);
        // After Escape the main camera is expected at this fixed position.
        Assert.Equal(new Vector3(0, 7, -12), Camera.main.transform.position);
    }

    [Fact]
    public void IntroEndsByItselfOrByItsPageWhichATapPressesUnlessPaused()
    {
        Play(1, false);
        Cmd("press GameManager SkipIntro");
        Assert.Equal("GameUI", Page);
        Play(1, false);
        // Each Play reloads the level at its intro, so every case starts alike; here the tap must
        // end the intro without firing, hence zero shots.
        Cmd("tap 600 300");
        Assert.Equal(("GameUI", 0), (Page, Shots));
        Play(1, false);
        Cmd("press GameManager callAPanel Pause");
        Cmd("tap 600 300");
        // With the pause page up the tap is swallowed: the page stays Pause and the camera's
        // UpdateState stays 0.
        Assert.Equal(("Pause", 0f), (Page, Camera.main.GetComponent<MainGameCamera>().UpdateState));
        Play(1, false);
        // Left alone for four seconds, the intro ends by itself and UpdateState becomes 1.
        Host.Run(4);
        Assert.Equal(("GameUI", 1f), (Page, Camera.main.GetComponent<MainGameCamera>().UpdateState));
    }

    [Fact]
    public void TapFiresABubbleThatHitsAndFrightensTheMonster()
    {
        Play(1);
        Transform brow = GameObject.Find("CubeMonster/Body/BBEyeLeft/BBSourcil").transform;
        // 0.7 s covers the bubble's flight and the punch it makes on impact.
        Cmd("tap CubeMonster", 0.7f);
        Assert.True(Playing("punch"));
        // The eyebrow's z angle after the hit must be 241 degrees, compared to two decimal places.
        Assert.Equal(180 + 61, brow.localEulerAngles.z, 2);
        Assert.True(GameObject.Find("BBFire(Clone)/BBBody").GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void FirstShotLetsTheLevelMove()
    {
        Play(1);
        var body = GameObject.Find("CubeMonster/Body").GetComponent<Rigidbody>();
        // Before any shot the monster body is kinematic and a trigger, so the physics step neither
        // moves it nor stops other bodies on it.
        Assert.True(body.isKinematic && body.GetComponent<Collider>().isTrigger);
        // A tap at a bare screen point still fires, and this first shot must turn the monster into
        // a moving, solid body.
        Cmd("tap 100 700", 1);
        Assert.False(body.isKinematic || body.GetComponent<Collider>().isTrigger);
        // Now moving, the body must settle at height 1 within the second.
        Assert.Equal(1f, body.transform.position.y, 2);
        Assert.True(GameObject.Find("CageWood/BubbleBlastInCage/BBBodyInCage").GetComponent<Collider>().isTrigger);
    }

    [Fact]
    public void NoShotOnATapTakenByTheUIWhilePausedOrOnceTheLevelEnds()
    {
        Play(1);
        // tapOnUI with no wait marks the following tap as taken by the UI, so that tap fires
        // nothing.
        Cmd("press GameManager tapOnUI", 0);
        Cmd("tap 100 700", 0.1f);
        Cmd("press GameManager callAPanel Pause");
        Cmd("tap 100 700", 0.1f);
        // Neither the UI tap nor the tap under Pause has fired.
        Assert.Equal(0, Shots);
        Cmd("key Escape");
        Cmd("tap 100 700", 0.1f);
        // Escape closes the pause page, and the next tap fires the one shot.
        Assert.Equal(1, Shots);
        // UpdateState 3 is set directly as the level's end state; a tap then fires nothing more.
        Camera.main.GetComponent<MainGameCamera>().UpdateState = 3;
        Cmd("tap 100 700", 0.1f);
        Assert.Equal(1, Shots);
    }

    [Fact]
    public void ChosenBubbleTypeIsFiredOnce()
    {
        Play(1);
        Camera.main.GetComponent<MainGameCamera>().setTypeOfBB(MainGameCamera.TypeOfBBFire.ice);
        // Two taps 0.1 s apart must leave one SceneBBIce and one BBScriptFire in all.
        Cmd("tap 100 700", 0.1f);
        Cmd("tap 100 700", 0.1f);
        Assert.Equal((1, 1), (Object.FindObjectsOfType<SceneBBIce>().Length, Shots));
    }

    [Fact]
    public void HardHitBreaksABreakableMonster()
    {
        Play(10);
        Cmd("tap RectangleMonster", 0.7f);
        Assert.True(Playing("glassbreak") && Playing("bottlebreak"));
        // The hard hit swaps in the broken prefab; a second later the icon reads x0, and a second
        // after that the original monster is gone.
        Assert.True(GameObject.Find("RectangleBroken(Clone)"));
        Host.Run(1);
        Assert.Equal(new[] { "x0" }, Icons);
        Host.Run(1);
        Assert.False(GameObject.Find("RectangleMonster"));
    }

    [Fact]
    public void BombExplodesAndThrowsWhatIsAroundIt()
    {
        Play(4);
        // 0.6 s after the tap the barrel must be gone, the explosion playing and counted, and the
        // nearby monster thrown up faster than 2 units per second.
        Cmd("tap BombBarrel", 0.6f);
        Assert.False(GameObject.Find("BombBarrel"));
        Assert.True(Playing("explosion"));
        Assert.Equal(1, BBAchievments.Instance.explosion.val);
        Assert.True(GameObject.Find("BarilMonster/Body").GetComponent<Rigidbody>().velocity.y > 2);
        Host.Run(15);
        Assert.Equal("WinPanel", Page);
        // A fresh BombBarrel from the prefab list checks its arming delay: explode at once does
        // nothing, while explode after 0.5 s plays the explosion.
        var late = Object.Instantiate(System.Array.Find(LevelsManagerPrefab.Instance.prefabs, p => p.name == "BombBarrel")).GetComponent<BBBomb>();
        late.explode(); // in its first 0.2 s: not yet
        Host.Run(0.5f);
        late.explode();
        Assert.True(Playing("explosion"));
    }

    [Fact]
    public void MonsterFallingOffTheWorldIsKilled()
    {
        Play(1);
        // Four seconds after the hit the monster is below y = -10 but still counted; the kill
        // comes within six more seconds and crosses out its icon.
        Cmd("tap CubeMonster", 4);
        Assert.Equal(new[] { "x1" }, Icons);
        Assert.True(GameObject.Find("CubeMonster/Body").transform.position.y < -10);
        Host.Run(6);
        Assert.Equal(new[] { "x0" }, Icons);
        Assert.True(MonsterIcons[0].Find("Image/Cross").gameObject.activeSelf);
    }

    [Fact]
    public void LevelIsLostWhenNoCageIsLeft()
    {
        Play(3);
        // The shot at the cage leaves none, so the first cage icon is active, the lose page opens
        // and the game-over music plays.
        Cmd("tap CageWood", 10);
        Assert.True(GameManager.Instance.CageIconList[0].activeSelf);
        Assert.Equal("LosePanel", Page);
        Assert.True(Playing("musicGameOver"));
        Play(2); // three cages, and here one cage icon
        // With one cage icon and every cage dropped 300 units, the loss must still come when the
        // cages outnumber the icons.
        GameManager.Instance.CageIconList = GameManager.Instance.CageIconList.Take(1).ToArray();
        foreach (BBCage cage in Object.FindObjectsOfType<BBCage>()) cage.transform.position = Vector3.down * 300;
        Host.Run(4);
        Assert.Equal("LosePanel", Page);
    }

    [Fact]
    public void WinOpensTheCagesAndShowsAStarPerCageLeftAndCountsTheCoins()
    {
        Win1();
        // Level 1 won with two cages left gives two of three stars, frees each caged green one
        // into World01, adds 200 coins, stores 2 stars at index 0 and unlocks index 1.
        Assert.True(Shown("Star1") && Shown("Star2") && !Shown("Star3"));
        Assert.True(Object.FindObjectsOfType<BBGreenInCage>().All(f => f.IamFree && f.transform.parent.name == "World01"));
        Assert.Equal((200, 2, false), (BBPlayerPref.Instance.Coins.val, BBPlayerPref.Instance.starPerLevel[0], LevelsManagerPrefab.Instance.LevelList[1].isLocked));
        // The reward text shows the 200 coins two seconds into the win page.
        Host.Run(2);
        Assert.Equal("+ 200", GameObject.Find("CoinsReward").GetComponent<Text>().text);
    }

    [Fact]
    public void LastLevelOfAWorldCountsItsAchievement()
    {
        // Level 20 ends world 1: winning it adds one to world1, stores 3 stars at index 19, and
        // Escape returns to that world's selector.
        Play(20);
        Cmd("tap BarilMonster");
        Cmd("tap CubeMonster", 15);
        Assert.Equal("WinPanel", Page);
        Assert.Equal((1, 3), (BBAchievments.Instance.world1.val, BBPlayerPref.Instance.starPerLevel[19]));
        Cmd("key Escape", 1);
        Assert.Equal("LevelSelector 1", Host.ActiveScene);
    }

    [Fact]
    public void PauseStopsTimeAndThePagesGoAsCallReturnSays()
    {
        Play(1);
        // Escape toggles between the pause page at time 0 and play at time 1; the pause and resume
        // commands then leave the game on Pause with time stopped.
        Cmd("key Escape");
        Assert.Equal(("Pause", 0f), (Page, Time.timeScale));
        Cmd("key Escape");
        Assert.Equal(("GameUI", 1f), (Page, Time.timeScale));
        Cmd("pause");
        Cmd("resume");
        Assert.Equal(("Pause", 0f), (Page, Time.timeScale));
        Cmd("press GameManager callReturn");
        // callReturn then showConfirmRetry leaves the retry confirmation up, time still stopped.
        Cmd("press GameManager showConfirmRetry");
        Assert.Equal(("ConfirmRetry", 0f), (Page, Time.timeScale));
        Cmd("key Escape");
        Cmd("press GameManager showConfirmRetry");
        // A tap under the confirmation fires nothing, so after retryLevel the same level is back
        // at its intro with time running and no shots.
        Cmd("tap CubeMonster");
        Cmd("press GameManager retryLevel", 1);
        Assert.Equal(("SceneGame", 0, "SkipIntro", 1f, 0), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad, Page, Time.timeScale, Shots));
        // The first Escape skips the intro and the second opens Pause, from which the scene loader
        // goes back to the selector.
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("press SceneLoader letsLoadScene LevelSelector 1", 1);
        Assert.Equal("LevelSelector 1", Host.ActiveScene);
    }

    [Fact]
    public void AfterAWinRetryNextLevelAndTheLastLevelRoute()
    {
        Win1();
        // retryLevelAfterWin reloads the level just won, index 0.
        Cmd("press GameManager retryLevelAfterWin", 1);
        Assert.Equal(("SceneGame", 0), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        Play(3);
        Cmd("tap TriangleMonster", 0.3f);
        Cmd("tap BarilMonster", 0.3f);
        // Two short shots go before the long one; Escape on the win page then loads the next
        // level, index 3.
        Cmd("tap CubeMonster", 15);
        Cmd("key Escape", 1);
        Assert.Equal(("SceneGame", 3), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
        // With lvToLoad set to 21, nextLevel must load the world-1 selector instead of a level.
        LevelsManagerPrefab.Instance.lvToLoad = 21;
        Cmd("press GameManager nextLevel", 1);
        Assert.Equal("LevelSelector 1", Host.ActiveScene);
    }

    [Fact]
    public void LoseThenEscapeRetriesAndAMonsterFallingAfterTheLossIsStillCounted()
    {
        Play(3);
        Cmd("tap CageWood", 10);
        // After the loss the triangle monster is moved far below the world; a single frame is
        // enough to count it, so its icon reads x0.
        GameObject.Find("TriangleMonster/Body").transform.position = new Vector3(0, -260, 8);
        Host.Frame();
        Assert.Equal(("LosePanel", "x0"), (Page, Icons[1]));
        Cmd("key Escape", 1);
        // Escape on the lose page retries: the level reloads at its intro and the game-over music
        // has stopped.
        Assert.Equal(("SceneGame", "SkipIntro", false), (Host.ActiveScene, Page, Playing("musicGameOver")));
    }

    [Fact]
    public void RatingIsAskedAfterTenWinsYesNoOrNeverAgain()
    {
        // Ask4RateCpt at 10 makes the next win show the rating page.
        PlayerPrefs.SetInt("Ask4RateCpt", 10);
        Win1();
        Assert.True(Shown("Ask4Rate"));
        Cmd("press GameManager Ask4RateYes Toggle", 1);
        Assert.Contains("PluginUtils: Ask4RateYes, rating page requested", Log);
        Assert.False(Shown("Ask4Rate") || PluginUtils.shared.ask4Rate_never.val);
        PlayerPrefs.SetInt("Ask4RateCpt", 10);
        Win1();
        // Ticking the toggle before Escape answers No and sets never again, so the third win, with
        // no counter set, shows no page.
        GameObject.Find("Toggle").GetComponent<Toggle>().isOn = true;
        Cmd("key Escape", 1);
        Assert.Contains("PluginUtils: Ask4RateNo", Log);
        Assert.True(PluginUtils.shared.ask4Rate_never.val);
        Win1();
        Assert.False(Shown("Ask4Rate"));
    }

    [Fact]
    public void SecondRunFindsTheCoinsStarsAndUnlockedLevels()
    {
        Win1();
        // Host.Reset leaves the PlayerPrefs file in place, so the second run reads back 200 coins
        // and 2 stars and can open level 2, index 1.
        Host.Reset();
        Menu();
        Assert.Contains("coins: 200, stars: 2", Program.Show());
        Cmd("press HomeManager launchPlay", 1);
        Cmd("tap Level002(Clone)", 1);
        Assert.Equal(1, LevelsManagerPrefab.Instance.lvToLoad);
    }

    [Fact]
    public void DecorCountsItsAchievementWhenHit()
    {
        Play(1);
        // House is decor; a shot at it counts the house achievement and plays the punch.
        Cmd("tap House", 1);
        Assert.Equal(1, BBAchievments.Instance.house.val);
        Assert.True(Playing("punch"));
    }

    [Fact]
    public void TrainWorldPushesTheLevelAgainstTheLocoAndTheRaftWorldFloats()
    {
        Play(11);
        // After ten seconds the log of World03 must sit between heights -8 and 0.
        Cmd("tap 100 700", 10);
        Assert.InRange(GameObject.Find("World03/WoodLog").transform.position.y, -8, 0);
        // allLevelsUnlock lets Play reach level 21, whose cage must end at x = -9.
        PlayerPrefs.SetInt("allLevelsUnlock", 1);
        Play(21);
        Cmd("tap 100 700", 3);
        Assert.Equal(-9, GameObject.Find("CageWood").transform.position.x, 2);
    }

    [Fact]
    public void LevelSelectorWaterSplashesWhatFallsIn()
    {
        // With level index 0 won, launchPlay goes to the selector rather than the cutscene.
        PlayerPrefs.SetInt("starPerLevel0", 1);
        Menu();
        Cmd("press HomeManager launchPlay", 1);
        // A trigger box with a splash prefab and sound, and a moving sphere body dropped from y =
        // 3: gravity takes it down into the box, and their first touch sends OnTriggerEnter.
        var water = new GameObject("Water").AddComponent<LevelSelectorSplash>();
        water.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        water.splash = Host.Prefab(new GameObject("Splash"));
        water.plouf = Scenes.Clip("plouf");
        var drop = new GameObject("Drop");
        drop.AddComponent<SphereCollider>();
        drop.AddComponent<Rigidbody>();
        drop.transform.position = new Vector3(0, 3, 0);
        Host.Run(1);
        // The splash clone is expected under the selector's ScrollView/Content.
        Assert.True(GameObject.Find("ScrollView/Content/Splash(Clone)") && Playing("plouf"));
    }
}
