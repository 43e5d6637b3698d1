using UnityEngine;
using Xunit;

// Tutorials ("SceneTuto"): a level whose tutorial is not done yet, from the level selector as a user goes.
[Collection("Game")]
public class TutoTests : GameTest
{
    // Opens level 2 (tutorial 4, shown as tutorial 1) from home, level 1 won, and skips the intro.
    static void PlayTutorial()
    {
        PlayerPrefs.SetInt("starPerLevel0", 1);
        Menu();
        Cmd("press HomeManager launchPlay", 1);
        Cmd("tap Level002(Clone)", 1);
        Assert.Equal(("SceneTuto", "Tutorial: 1"), (Host.ActiveScene, GameManager.Instance.LvDisplay.text));
        Cmd("key Escape");
    }

    [Fact]
    public void TutorialShowsItsStepsMarksItsTargetAndOnceWonGivesItsBonusThenTheLevel()
    {
        PlayTutorial();
        GameObject img1 = GameObject.Find("TutoPannel").transform.Find("Img1").gameObject;
        Cmd("press GameManager TutoPannelBtnNext");
        Assert.Equal(("TutoPannel", false), (Page, img1.activeSelf));
        Cmd("key Escape");
        Assert.Equal("GameUI", Page);
        Assert.Equal("TriangleMonster", Object.FindObjectOfType<CibleForTuto>().transform.parent.name);
        int bonus = (int)TutoManager.Instance.BonusToTest;
        Assert.Equal(3, bonus);
        Cmd("tap TriangleMonster", 15);
        Assert.Equal("WinPanel", Page);
        Assert.True(BBPlayerPref.Instance.LevelTutoLocker[4]);
        Assert.Equal(BBPlayerPref.Instance.bonusCpt.defaultValue + 3, BBPlayerPref.Instance.bonusCpt[bonus]);
        Cmd("press GameManager nextLevel", 2);
        Assert.Equal(("SceneGame", 1), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad));
    }

    [Fact]
    public void RetryReplaysTheTutorialAndABonusAlreadyBoughtGetsNoGift()
    {
        PlayerPrefs.SetInt("bonusCpt3", 5);
        PlayTutorial();
        Cmd("press GameManager retryThisTutoLevel", 2);
        Assert.Equal(("SceneTuto", 1, true), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad, LevelsManagerPrefab.Instance.isTuto));
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("tap TriangleMonster", 15);
        Assert.Equal(("WinPanel", 5), (Page, BBPlayerPref.Instance.bonusCpt[3]));
    }
}
