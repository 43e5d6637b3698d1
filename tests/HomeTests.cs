/*
 * Runs the home scene as a user drives it, through HomeManager presses and Escape keys, and checks
 * pages, shown texts, saved preferences and the log lines written by the phone-service calls. The
 * helpers wrap a press or key with the play time a page change needs, read texts by object name,
 * and build or read cloud-save blocks as packed 32-bit integers. CollectionEventManager callbacks
 * are called directly to feed sign-in, purchase, achievement and video results into the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AppState = AndroidPlugin.GameServices.AppState;
using Object = UnityEngine.Object;
using Inapp = AndroidPlugin.Inapp;
using ToLoad = BBPlayerPref.enumSceneToLoad;

// The home screen: pages, texts, settings, play, quit and the phone services, as a user drives them.
[Collection("Game")]
public class HomeTests : GameTest
{
    static void Restart() { Host.Reset(); Menu(); }
    /// <summary>
    /// Waits 1.1 s so that a page change, which ignores presses while it animates, has ended before
    /// the next step.
    /// </summary>
    static void Press(string call) { Program.Command("press HomeManager " + call); Host.Run(1.1f); }
    static void Back() { Host.Key(KeyCode.Escape); Host.Run(1); }
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static bool Found(string name) => GameObject.Find(name) != null;
    static CollectionEventManager Plugin => Object.FindObjectOfType<CollectionEventManager>();
    /// <summary>
    /// Builds a save block of max, coins, buys, uses and the counter count, then bonus eight times,
    /// four bytes each: 13 ints, or 52 bytes.
    /// </summary>
    static byte[] Block(int max, int coins, int buys, int uses, int bonus, int counters = 8) =>
        new[] { max, coins, buys, uses, counters }.Concat(Enumerable.Repeat(bonus, 8)).SelectMany(BitConverter.GetBytes).ToArray();
    /// <summary>
    /// Decodes AppState0 from base64 and splits it into 32-bit integers in order.
    /// </summary>
    static int[] Saved()
    {
        byte[] b = Convert.FromBase64String(PlayerPrefs.GetString("AppState0", ""));
        return Enumerable.Range(0, b.Length / 4).Select(i => BitConverter.ToInt32(b, i * 4)).ToArray();
    }

    [Fact]
    public void HomeShowsItsTextsAndBubblesCrossIt()
    {
        Menu();
        string s = Program.Show();
        Assert.Contains("pages: Home (over: )", s);
        foreach (var t in new[] { "PlayText: Play", "SettingsText: Settings", "VersionNumber: 1.0", "GameServicesText: Sign out" })
            Assert.Contains(t, s);
        // Three seconds in a bouncing bubble exists; over two more it moves more than 10 units in
        // x, and within nine more it is destroyed while others keep appearing.
        Host.Run(3);
        GameObject bb = Object.FindObjectsOfType<BouncingBB>()[0].gameObject;
        Vector3 from = bb.transform.position;
        Host.Run(2);
        Assert.True(Mathf.Abs(bb.transform.position.x - from.x) > 10);
        Host.Run(9);
        Assert.False(bb);
        Assert.NotEmpty(Object.FindObjectsOfType<BouncingBB>());
    }

    [Fact]
    public void ButtonsAndEscapeGoFromPageToPage()
    {
        Menu();
        // Escape on Home plays the back sound at once and, once the page change ends, shows Quit.
        Program.Command("key Escape");
        Assert.Contains("back", SoundEventManager.I.Playing());
        Host.Run(1);
        Assert.Contains("pages: Quit (over: )", Program.Show());
        Press("callReturn");
        Assert.Equal("Home", Page);
        Program.Command("press HomeManager callAPage Settings");
        Program.Command("press HomeManager callAPage Quit"); // ignored: Settings still animates
        Host.Run(1);
        Assert.Contains("pages: Settings (over: )", Program.Show());
        Back();
        Assert.Equal("Home", Page);
        Press("callAPage GameService");
        Assert.True(Found("AchievementsButton") && !Found("PlayText"));
        Back();
        Assert.Contains("pages: Home (over: )", Program.Show());
    }

    [Fact]
    public void SoundAndMusicSwitchesFlipAndAreKeptAfterRestart()
    {
        Menu();
        Press("callAPage Settings");
        // Both switches flipped off show their crosses; Restart reads the saved prefs back, so
        // both stay off until Sound is flipped on again.
        Assert.False(Found("SoundCross") || Found("MusicCross"));
        Press("SwitchSoundActiveValue");
        Press("SwitchMusicActiveValue");
        Assert.True(Found("SoundCross") && Found("MusicCross"));
        Restart();
        Assert.False(BBPlayerPref.Instance.Sound.val || BBPlayerPref.Instance.Music.val);
        Press("callAPage Settings");
        Assert.True(Found("SoundCross") && Found("MusicCross"));
        Press("SwitchSoundActiveValue");
        Assert.True(BBPlayerPref.Instance.Sound.val && !Found("SoundCross") && Found("MusicCross"));
    }

    [Fact]
    public void PlayLoadsTheFirstCutsceneThenTheLevelSelector()
    {
        Menu();
        Press("launchPlay");
        // With no stars on level index 0, Play goes to the first cutscene; with three stars it
        // loads Loading and then the world-1 selector.
        Assert.Equal(ToLoad.cinematic1, BBPlayerPref.Instance.sceneNeedToLoad);
        Assert.Contains("Scene loaded: SceneCutsceneScaffold", Log);
        Restart();
        BBPlayerPref.Instance.starPerLevel[0] = 3;
        // Clearing the log keeps the first run's scene loads out of the checks below.
        Log.Clear();
        Press("launchPlay");
        Assert.Equal(ToLoad.levelSelector, BBPlayerPref.Instance.sceneNeedToLoad);
        Assert.Contains("Scene loaded: Loading", Log);
        Assert.Contains("Scene loaded: LevelSelector 1", Log);
    }

    [Fact]
    public void QuitYesEndsTheProgramAfterTheClick()
    {
        Menu();
        Press("callAPage Quit");
        Program.Command("press HomeManager QuitGame");
        // QuitGame waits for the click: no quit is requested at 0.4 s, and one is by 0.6 s.
        Host.Run(0.4f);
        Assert.False(Host.QuitRequested);
        Host.Run(0.2f);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void GameServicesSignOutAndInAndAskOnlyWhenSignedIn()
    {
        Menu();
        var home = HomeManager.Instance;
        Image icon = home.GameServiceIcon;
        Assert.Equal("SignedIn", icon.sprite.name);
        Press("callAPage GameService");
        Press("callAchievments");
        Press("callLeadBoard");
        Press("switchGameServiceState");
        Assert.Equal(("Sign in", "SignedOut"), (home.GameServicesConnect.text, icon.sprite.name));
        // Signed out, the first game-service button is not interactable and the two requests send
        // nothing, so only the two calls made while signed in log a Load.
        Assert.False(home.GameServiceBtn[0].interactable);
        Press("callAchievments");
        Press("callLeadBoard");
        Assert.Equal(2, Log.Count(l => l.StartsWith("PluginUtils: Load")));
        Press("switchGameServiceState");
        Assert.Equal(("Sign out", "SignedIn"), (home.GameServicesConnect.text, icon.sprite.name));
    }

    [Fact]
    public void RestorePurchasesAlertsUntilPricesAreKnown()
    {
        Host.LoadFirst("SceneMenu");
        // One frame after loading the store prices are unknown, so restore shows an alert; after
        // the further play time restore logs that there is nothing to restore.
        Host.Frame();
        Press("callRestorePurchase");
        Assert.Equal(("Alert", "The store is not ready yet."), (Page, Text("AlertText")));
        Back();
        Assert.Equal("Settings", Page);
        Press("callRestorePurchase");
        Assert.Equal("Settings", Page);
        Assert.Contains("PluginScript: restorePurchases, nothing to restore", Log);
    }

    [Fact]
    public void ServiceButtonsReachTheirStandInsAndCountAchievements()
    {
        Menu();
        foreach (var b in new[] { "callOtherGames", "callMoreGames", "callAppOfDay", "callNewsLetter", "callShare", "callPrivacy", "callFacebook", "callFacebookDisconnect" })
            Press(b);
        foreach (var l in new[] { "PluginUtils: OnOtherGames requested from Quit/OtherGames", "PluginUtils: OnMoreGames requested",
            "AppOfTheDayU5: Clicked, app of the day requested", "PluginUtils: OnNewsletter requested", "PluginUtils: OnShare requested",
            "PluginUtils: OnPrivacy requested", "PluginScript: showMagmaFacebook requested", "FacebookPlugin: Logout" })
            Assert.Single(Log, l);
        var a = BBAchievments.Instance;
        Assert.Equal((2, 1, 1, 1), (a.games.val, a.news.val, a.social.val, a.share.val));
    }

    [Fact]
    public void CloudSaveStoresChangesSyncsByItsRulesAndResets()
    {
        Menu();
        var pp = BBPlayerPref.Instance;
        pp.Coins.val = 500;
        // Three changes but two stores: setting coins to the 500 it already holds stores nothing.
        pp.Coins.val = 500;
        pp.bonusCpt[2] = 4;
        Assert.Equal(2, Log.Count(l => l == "AppState: store 52 bytes in state 0"));
        // Saved layout: max 0, coins 500, buys 0, uses 0, the counter count 8, then the eight
        // bonus counters, 1 each except index 2, set to 4.
        Assert.Equal(new[] { 0, 500, 0, 0, 8, 1, 1, 4, 1, 1, 1, 1, 1 }, Saved());
        AppState.updateImmediate(0, Block(1000, 700, 1, 2, 3)); // saved by another device
        Restart();
        pp = BBPlayerPref.Instance;
        // After Restart the other device's block is read back: max 1000, coins 700, buys 1, uses
        // 2, and every counter 3.
        Assert.Equal((1000, 700, 1, 2, 3), (pp.MaxCoins.val, pp.Coins.val, pp.Nb_Purchase.val, pp.Nb_useBonus.val, pp.bonusCpt[7]));
        Plugin.GameServices_onStateConflict(0, "v", null, Block(999, 5, 9, 9, 0)); // lower MaxCoins: not taken
        Assert.Equal((1000, 700, 3), (pp.MaxCoins.val, pp.Coins.val, pp.bonusCpt[0]));
        Plugin.GameServices_onStateConflict(0, "v", null, Block(2000, 5, 0, 9, 0));
        // A higher MaxCoins is taken: max becomes 2000, uses 9 and counter 0 becomes 0, while
        // coins stay 700.
        Assert.Equal((2000, 700, 9, 0), (pp.MaxCoins.val, pp.Coins.val, pp.Nb_useBonus.val, pp.bonusCpt[0]));
        Plugin.GameServices_onStateConflict(0, "v", null, Block(2000, 5, 0, 10, 6, 5)); // saved with five counters
        // Only the five saved counters are taken: index 4 becomes 6, and index 5 keeps the 0 from
        // the block before.
        Assert.Equal((10, 6, 0), (pp.Nb_useBonus.val, pp.bonusCpt[4], pp.bonusCpt[5]));
        Press("ResetCloud");
        Assert.Empty(Saved());
    }

    [Fact]
    public void ObservedPreferencesAreSubmittedOnceWithinThreeSeconds()
    {
        Menu();
        BBPlayerPref.Instance.MaxCoins.val = 1234;
        BBAchievments.Instance.winner.val = 2;
        Host.Run(3);
        Assert.Single(Log, "PluginScript: submitScore leaderboard_coins 1234");
        Assert.Single(Log, "PluginScript: submitScore leaderboard_wins 2");
        BBPlayerPref.Instance.MaxCoins.val = 1234;
        Host.Run(3.5f);
        // Both scores are submitted once within three seconds; setting MaxCoins again to the same
        // 1234 submits nothing more.
        Assert.Equal(2, Log.Count(l => l.StartsWith("PluginScript: submitScore")));
    }

    [Fact]
    public void NotificationsAreCreatedInBackgroundAndClearedOnReturn()
    {
        Menu();
        LocalNotif.I.addNotif(new NotifParams { time = DateTime.Now.AddHours(5), content = "Come back", track = "Extra" });
        LocalNotif.I.addNotif(new NotifParams { time = DateTime.Now.AddHours(-1), content = "Past", track = "Past" });
        // The pause command creates the alerts: three fixed Notif ones, then Extra, with the
        // notification set an hour in the past left out.
        Program.Command("pause");
        var alerts = AndroidPlugin.Alerts.list;
        Assert.Equal(new[] { "Notif/1j", "Notif/3j", "Notif/7j", "Extra" }, alerts.Select(a => a.track));
        Assert.Equal("Bubbles: Your friends are waiting for you in Bubbles!", alerts[0].title + ": " + alerts[0].content);
        // The 3j alert must fall 70 to 71 hours ahead, in milliseconds divided by 3600000.
        Assert.InRange((alerts[1].timeMillis - AndroidPlugin.Alerts.currentTimeMillis()) / 3600000, 70, 71);
        Program.Command("resume");
        Assert.Empty(AndroidPlugin.Alerts.list);
    }

    [Fact]
    public void PurchaseCallbacksCountOnlyRealPurchasesAndRestoreUnlocks()
    {
        Menu();
        var h = Plugin;
        var app = PluginScript.Instance.listInApp[0];
        h.Inapp_onProductDetails(new() { new() { productId = UnlockId, price = "2,49 €" } });
        Assert.Equal("2,49 €", app.price);
        Inapp.PurchaseDetails P(bool verified, string state) => new() { verified = verified, productId = UnlockId, purchaseState = state, purchaseToken = "tok" };
        app.consumable = true;
        h.Inapp_onPurchase(P(false, "1")); // verified == testInapp: ignored
        // Details in states 0 and 2 do not mark it paid; the verified state 1 purchase does and,
        // being consumable, is consumed with its token.
        h.Inapp_onPurchaseDetails(new() { P(true, "0"), P(true, "2") });
        Assert.False(app.paid);
        h.Inapp_onPurchase(P(true, "1"));
        Assert.True(app.paid);
        Assert.Single(Log, "Inapp: consumePurchase tok");
        Assert.False(BBPlayerPref.Instance.allLevelsUnlock.val); // the home acts on restores only
        PluginScript.Instance.transaction(true, PluginProps.InAppType.InAppRestored, UnlockId);
        Assert.True(BBPlayerPref.Instance.allLevelsUnlock.val && BBPlayerPref.Instance.pref_buyInApp.val);
        Assert.Equal(("Alert", "Purchase restored."), (Page, Text("AlertText")));
    }

    [Fact]
    public void SignInAchievementAndVideoCallbacksReachTheirTargets()
    {
        Menu();
        var h = Plugin;
        string Signed(Action call) { call(); return Text("GameServicesText"); }
        // Failed and canceled sign-ins show Sign in, and a success shows Sign out.
        Assert.Equal(("Sign in", "Sign out", "Sign in"), (Signed(h.GameServices_onSignInFailed), Signed(h.GameServices_onSignInSucceeded), Signed(h.GameServices_onSignInCanceled)));
        PluginScript.Instance.listAchievements.Add(new PluginProps.Achievement { idAndroid = "and_a", idIOS = "ios_a" });
        int synced = 0;
        Action sync = () => synced++;
        CollectionEventManager.onAchievmentsSync += sync;
        foreach (int steps in new[] { 3, 5 })
            h.GameServices_onAchievementsLoaded(0, new() { new() { id = "and_a", currentSteps = steps } });
        CollectionEventManager.onAchievmentsSync -= sync;
        Assert.Equal((5, 2), (CollectionEventManager.achievments_step["ios_a"], synced));
        var ends = new List<UnityEngine.Advertisements.ShowResult>();
        CollectionEventManager.onvideoend += ends.Add;
        // Only the reward reports Finished; the closed call adds nothing, so ends holds that
        // single entry.
        h.Adskit_onVideoClosed(1);
        h.Adskit_onVideoReward(1);
        Assert.Single(ends, UnityEngine.Advertisements.ShowResult.Finished);
        CollectionEventManager.onvideoend += ends.Add;
        // Two entries after the second reward show that the first subscription no longer fires, as
        // a still-active one would have added a third.
        h.Adskit_onVideoReward(2);
        Assert.Equal(2, ends.Count);
        Assert.Single(Log, "PluginScript: Adskit_reload(2), no video ad");
    }
}
