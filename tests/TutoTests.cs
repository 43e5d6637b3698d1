/*
 * Drives tutorial levels through text commands and key presses, then reads scene, page and player
 * prefs state. The tests cover a won tutorial, which grants its bonus once and unlocks the next
 * level, a retry, a loss, and a tutorial whose target is glassed by its bonus.
 */
using UnityEngine;
using Xunit;

// Tutorials ("SceneTuto"): a level whose tutorial is not done yet, from the level selector as a user goes.
[Collection("Game")]
public class TutoTests : GameTest
{
    // Opens the tutorial of level 2 (tutorial 4, shown as tutorial 1) or 5 from home, the levels before it won, and skips the intro.
    static void PlayTutorial(int level = 2)
    {
        // Giving one star to every earlier level makes the chosen level selectable.
        for (int l = 0; l < level - 1; l++) PlayerPrefs.SetInt("starPerLevel" + l, 1);
        Menu();
        Cmd("press HomeManager launchPlay", 1);
        // The format "D3" pads the number, so level 2 is named Level002(Clone).
        Cmd("tap Level" + level.ToString("D3") + "(Clone)", 1);
        Assert.Equal(("SceneTuto", "Tutorial: " + (level == 2 ? 1 : 2)), (Host.ActiveScene, GameManager.Instance.LvDisplay.text));
        Cmd("key Escape");
    }

    [Fact]
    public void TutorialShowsItsStepsMarksItsTargetLetsItsBonusBeTriedFreeAndOnceWonGivesItThenTheLevel()
    {
        PlayTutorial();
        GameObject img1 = GameObject.Find("TutoPannel").transform.Find("Img1").gameObject;
        Cmd("press GameManager TutoPannelBtnNext");
        // Next hides the first image while the panel stays the current page.
        Assert.Equal(("TutoPannel", false), (Page, img1.activeSelf));
        Cmd("key Escape");
        Assert.Equal("GameUI", Page);
        Assert.Equal("TriangleMonster", Object.FindObjectOfType<CibleForTuto>().transform.parent.name);
        int bonus = (int)TutoManager.Instance.BonusToTest;
        Assert.Equal(3, bonus);
        Cmd("press GameManager callSpellPanel BonusBB");
        Cmd("press SpellBook cast 3");
        // Casting during the tutorial leaves the bonus count at its default, so the bonus is tried
        // at no cost.
        Assert.Equal(BBPlayerPref.Instance.bonusCpt.defaultValue, BBPlayerPref.Instance.bonusCpt[bonus]);
        Cmd("tap TriangleMonster", 3);
        Cmd("tap TriangleMonster", 15);
        Assert.Equal("WinPanel", Page);
        // Index 4 is the tutorial of level 2.
        Assert.True(BBPlayerPref.Instance.LevelTutoLocker[4]);
        // Only the win adds the gift of 3 to the tested bonus.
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
        // A retry reloads the tutorial scene instead of sending the player on to the game scene.
        Assert.Equal(("SceneTuto", 1, true), (Host.ActiveScene, LevelsManagerPrefab.Instance.lvToLoad, LevelsManagerPrefab.Instance.isTuto));
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("tap TriangleMonster", 15);
        // The count preset to 5 is unchanged after the win, so a bonus already bought earns no
        // gift.
        Assert.Equal(("WinPanel", 5), (Page, BBPlayerPref.Instance.bonusCpt[3]));
    }

    [Fact]
    public void LostTutorialRetriedByEscapeIsPlayedAsTheLevelOfSceneGame()
    {
        PlayTutorial();
        Cmd("tap CageWood", 10);
        Assert.Equal("LosePanel", Page);
        Cmd("key Escape", 1);
        Cmd("key Escape");
        // After the loss, the escapes move play into SceneGame, where the level is shown as a
        // plain level number.
        Assert.Equal(("SceneGame", "GameUI", "Level : 2"), (Host.ActiveScene, Page, GameManager.Instance.LvDisplay.text));
    }

    [Fact]
    public void GlassTutorialTargetIsGlassedByItsBonus()
    {
        PlayTutorial(5);
        Cmd("key Escape");
        Cmd("key Escape");
        Cmd("press GameManager callSpellPanel BonusBB");
        Cmd("press SpellBook cast 4");
        // Exactly one monster may carry the tutorial target flag.
        BBMonster target = Assert.Single(Object.FindObjectsOfType<BBMonster>(), m => m.isTutoTarget);
        Cmd("tap CubeMonster", 1);
        Assert.NotNull(target.body.transform.Find("Glass"));
    }
}
