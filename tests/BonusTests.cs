/*
 * Checks the bonus spells and the shop by playing levels through command strings. Each test starts
 * a level with Play and casts through Cast, which opens one of three spell panels and then presses
 * the SpellBook button. It then reads the counters kept in BBPlayerPref, the shop's from path, the
 * page shown and the popups. Some counts are read again after Host.Reset and Menu, which tells the
 * values the prefs keep apart from those the level held. Random.InitState fixes where spells land,
 * so every run throws the same way.
 */
using UnityEngine;
using Xunit;

// Bonuses and the shop: the spells of the three panels cast in a level, the shop from the game and the map, buying with coins.
[Collection("Game")]
public class BonusTests : GameTest
{
    // Opens the bonus's spell panel and presses its button.
    static void Cast(int bonus, float wait = 0.5f)
    {
        // Bonus numbers map to panels by range: 0 to 2 open BonusMeteors, 3 and 4 open BonusBB,
        // and 5 and up open BonusCataclysm. For example, bonus 6, the tornado, opens
        // BonusCataclysm.
        Cmd("press GameManager callSpellPanel " + (bonus < 3 ? "BonusMeteors" : bonus < 5 ? "BonusBB" : "BonusCataclysm"));
        Cmd("press SpellBook cast " + bonus, wait);
    }

    static BBPlayerPref Pref => BBPlayerPref.Instance;

    [Theory]
    [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
    public void SpellCastWhileOneIsLeftThrowsTheMonsterAndItsCountDropsAndIsKept(int bonus)
    {
        Play(1);
        Transform body = GameObject.Find("CubeMonster/Body").transform;
        Random.InitState(1); // meteors and spells land at random: the same throws each run
        // A wait of 0 lets the loop below start sampling at the moment of the cast.
        Cast(bonus, 0);
        bool thrown = false;
        // This takes up to 16 samples half a second apart, about 8 seconds in all. The monster
        // counts as thrown once its body is destroyed, which the Unity-style !body test catches,
        // or once it is more than 2 units from its start at (-4, 1, 8).
        for (int i = 0; i < 16; i++, Host.Run(0.5f)) thrown |= !body || (body.position - new Vector3(-4, 1, 8)).magnitude > 2;
        Assert.True(thrown);
        // A bonus count of 0 after one cast means exactly one was left. The use is counted both in
        // the prefs and in the level's own count.
        Assert.Equal((0, 1, 1), (Pref.bonusCpt[bonus], Pref.Nb_useBonus.val, GameManager.Instance.NbBonusUsed));
        Assert.False(Shown("BonusMeteors") || Shown("BonusCataclysm"));
        // After a reset and a return to the menu, the spent bonus and the use count are still
        // there, so both were stored and not only held by the level.
        Host.Reset();
        Menu();
        Assert.Equal((0, 1), (Pref.bonusCpt[bonus], Pref.Nb_useBonus.val));
    }

    [Fact]
    public void TornadoWithNoMonsterLeftGoesAwayAndItsSoundStops()
    {
        Play(1);
        Object.Destroy(GameObject.Find("CubeMonster"));
        Random.InitState(4); // it lands 14 away from the pointer
        Cast(6, 1);
        Assert.True(Object.FindObjectOfType<Tornado>() && Playing("screw"));
        // With no monster to pull, 15 seconds is long enough for the tornado to be gone and its
        // "screw" sound to stop.
        Host.Run(15);
        Assert.False(Object.FindObjectOfType<Tornado>() || Playing("screw"));
    }

    [Fact]
    public void IceBonusFreezesWhatTheNextBubbleHitsAndGlassMakesItBreakable()
    {
        Play(1);
        Cast(3);
        // The first bubble after the ice bonus freezes what it hits. Its Ice child takes the blue
        // glass material and its collider takes the bounce physic material.
        Cmd("tap CubeMonster", 1);
        GameObject body = GameObject.Find("CubeMonster/Body");
        Assert.Same(GameManager.Instance.blueGlassMat, body.transform.Find("Ice").GetComponent<MeshRenderer>().material);
        Assert.Same(GameManager.Instance.bounceMat, body.GetComponent<Collider>().material);
        Assert.True(GameObject.Find("IceBurst(Clone)") && !GameObject.Find("BBFireIce(Clone)"));
        // The glass bonus cast on the frozen monster turns it red glass and makes FractureNix
        // spawn the rectangle glass prefab when it breaks.
        Cast(4);
        Cmd("tap CubeMonster", 1);
        Assert.Equal("RedGlass", body.GetComponent<MeshRenderer>().material.name);
        Assert.Same(GameManager.Instance.rectangleGlassObj, body.GetComponent<FractureNix>().instantiateOnBreak);
        Assert.Equal((0, 0, 2), (Pref.bonusCpt[3], Pref.bonusCpt[4], Pref.Nb_useBonus.val));
        // Three more seconds of taps break it, which leaves the glass pieces and removes the
        // monster.
        Cmd("tap CubeMonster", 3);
        Assert.True(GameObject.Find("GlassRectangle(Clone)") && !GameObject.Find("CubeMonster"));
    }

    [Fact]
    public void BonusWithNoneLeftOpensTheShopFromTheGameAndEscapeReturnsToIt()
    {
        Play(1);
        // The short first cast spends the one thunderbolt, so the second finds none left and opens
        // the shop from inside the game, with time stopped and missedSpell naming it.
        Cast(5, 0.1f);
        Cast(5);
        Assert.Equal(("Shop", 0f, "thunderbolt"), (Page, Time.timeScale, SpellBook.Instance.missedSpell));
        Assert.Equal((0, 1), (Pref.bonusCpt[5], Pref.Nb_useBonus.val));
        Assert.Equal("InGame/Level0001/NoMorethunderbolt/", ShopManager.Instance.from);
        Cmd("key Escape");
        // Escape leaves that shop back to the game UI, restores timeScale to 1 and clears
        // shopFromIG.
        Assert.Equal(("GameUI", 1f, false), (Page, Time.timeScale, GameManager.Instance.shopFromIG));
    }

    [Fact]
    public void CoinsBuyABonusWhenEnoughOtherwiseNeedMoneyAndTheWinPanelIsBackAfter()
    {
        Play(1);
        // Fifteen seconds of taps win level 1. The coins won are enough for bonus 4 but not for
        // bonus 0, and the purchase brings the coin count to 0.
        Cmd("tap CubeMonster", 15);
        Cmd("press GameManager showShop");
        Cmd("press ShopManager selectBonus 0");
        Assert.True(Shown("NeedMoney") && !Shown("ConfirmPurchase"));
        Cmd("key Escape");
        // Escape closes only the NeedMoney popup and stays on the shop.
        Assert.Equal(("Shop", false, false), (Page, Shown("NeedMoney"), ShopManager.Instance.AnPopupIsOpen));
        Cmd("press ShopManager selectBonus 4");
        Assert.True(Shown("ConfirmPurchase"));
        Cmd("press ShopManager confirmPurchase");
        Assert.Equal((2, 0, 1, false), (Pref.bonusCpt[4], Pref.Coins.val, Pref.Nb_Purchase.val, Shown("ConfirmPurchase")));
        Assert.Contains("track: InGame/Level0001/GoodJob/Buy/glassBB", Log);
        Cmd("key Escape");
        // After a shop opened from a win, Escape brings back the win panel with the stars it
        // earned.
        Assert.True(Page == "WinPanel" && Shown("Star2"));
    }

    [Fact]
    public void ShopReturnsToTheMapThePauseAndTheLosePanel()
    {
        // With 250 coins to start, buying bonus 3 leaves 50, so it costs 200.
        PlayerPrefs.SetInt("Coins", 250);
        Play(3);
        Cmd("key Escape");
        Cmd("press GameManager showShop");
        Cmd("key Escape");
        // Escape from a shop opened from the pause returns to the pause with time still stopped.
        Assert.Equal(("Pause", 0f), (Page, Time.timeScale));
        Cmd("key Escape");
        // Ten seconds of tapping the wooden cage loses the level, as the GameOver from path below
        // shows.
        Cmd("tap CageWood", 10);
        Cmd("press GameManager showShop");
        Assert.Equal("InGame/Level0003/GameOver/", ShopManager.Instance.from);
        Cmd("key Escape");
        Assert.Equal("LosePanel", Page);
        Cmd("press SceneLoader letsLoadScene LevelSelector 1", 1);
        Cmd("press LvSelectUIManager callAPage Shop");
        Cmd("press ShopManager selectBonus 3");
        Cmd("press ShopManager confirmPurchase");
        Assert.Equal((2, 50), (Pref.bonusCpt[3], Pref.Coins.val));
        Cmd("key Escape");
        // A shop opened from the level map returns to the map on Escape.
        Assert.Equal("LvSelectUI", Page);
    }

    [Fact]
    public void CoinsForAVideoFindNoVideoAndEscapeClosesThePopupFirst()
    {
        Play(1);
        Cmd("key Escape");
        Cmd("press SceneLoader letsLoadScene LevelSelector 1", 1);
        Cmd("press LvSelectUIManager callAPage Shop");
        Cmd("press ShopManager coinsForVideo");
        // The popup name is used as it stands in the scene.
        Assert.True(Shown("NoVieoAvaible") && ShopManager.Instance.AnPopupIsOpen);
        Cmd("key Escape");
        Assert.Equal(("Shop", false), (Page, Shown("NoVieoAvaible")));
        Cmd("press ShopManager selectBonus 7");
        // Closing the popup after picking bonus 7 without the coins for it buys nothing and leaves
        // no popup open.
        Cmd("press ShopManager closePopup");
        Assert.Equal(("Shop", false, 1, 0), (Page, Shown("NeedMoney"), Pref.bonusCpt[7], Pref.Nb_Purchase.val));
    }

    [Theory]
    [InlineData(5)] [InlineData(7)]
    public void ThunderboltAndGeyserBreakABreakableMonster(int bonus)
    {
        // Level 10 holds a breakable monster. Either spell breaks it within 4.5 seconds, which
        // leaves its broken prefab.
        Play(10);
        Cast(bonus, 4.5f);
        Assert.True(GameObject.Find("RectangleBroken(Clone)"));
    }

    [Fact]
    public void IceMakesTheBombAnIceBombThatBurstsIntoIce()
    {
        Play(4);
        Cast(3);
        Cmd("tap BombBarrel", 1);
        var bomb = GameObject.Find("BombBarrel").GetComponent<BBBomb>();
        // Ice turns the barrel into an ice bomb with radius 2.
        Assert.Equal((true, 2f), (bomb.isIceBomb, bomb.radius));
        Vector3 at = bomb.transform.position;
        Cmd("tap BombBarrel", 1);
        // The second tap sets it off, and an IceExplosion appears within 0.5 units of where the
        // bomb stood.
        Assert.Contains(Object.FindObjectsOfType<IceExplosion>(), e => (e.transform.position - at).magnitude < 0.5f);
    }

}
