// The scenes, built in code with the least each holds for its scripts to run: the objects, their
// components and the references an editor would set. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps each scene name to its builder. The "SceneGame" lambda drops the UIServer that Game
    /// returns.
    /// </summary>
    public static void Register()
    {
        Host.Register("SceneMenu", Menu);
        Host.Register("Loading", () => Go("Loading").AddComponent<LoadingScript>());
        Host.Register("LevelSelector 1", LevelSelector);
        Host.Register("SceneGame", () => Game());
        Host.Register("SceneTuto", Tuto);
        Host.Register("SceneCutsceneScaffold", CutsceneScaffold);
        Host.Register("SceneCutsceneSmallIsland", CutsceneSmallIsland);
        Host.Register("SceneCutsceneTrain", CutsceneTrain);
    }

    /// <summary>
    /// One font is shared by every Label and by FontPicker's default.
    /// </summary>
    static readonly Font font = new Font { name = "DefaultFont" };

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // worldPositionStays false keeps the new object's local transform unchanged under the
        // parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

    public static Text Label(string name, Transform parent)
    {
        var t = Add<Text>(name, parent);
        t.font = font;
        // Every Label also gets FontText.
        t.gameObject.AddComponent<FontText>();
        return t;
    }

    /// <summary>
    /// The default length is 0.5.
    /// </summary>
    public static RefAudioClip Clip(string name, float length = 0.5f) => new RefAudioClip { name = name, length = length };

    // A UI page: a CPanelNix with its show/hide animation, named by its object or by page.
    public static Transform Page(UIServerNix ui, string name, string page = null, Transform parent = null)
    {
        // The parent defaults to the UIServer. The page name may stay null, as it does for the
        // Star pages.
        var p = Add<CPanelNix>(name, parent ?? ui.transform);
        p.page = page;
        p.gameObject.AddComponent<GEAnim>();
        return p.transform;
    }

    static Camera Camera(Vector3 position)
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = position;
        return cam;
    }

    static UIServerNix UIServer(string firstPage)
    {
        var ui = Add<UIServerNix>("UIServer");
        // Gives the UIServer a RectTransform and sets its firstPage.
        ui.gameObject.AddComponent<RectTransform>();
        ui.firstPage = firstPage;
        return ui;
    }

    // The shop page, its three popups (under parent, else the UIServer), their NameButton texts, ShopManager; returns "PopupNoVieoAvaible".
    static Transform Shop(UIServerNix ui, Transform parent = null)
    {
        var names = Add<NameButton>("NameButton", ui.transform);
        // The Shop page always sits under the UIServer, while the three popups go under parent
        // when one is given.
        Transform sp = Page(ui, "Shop"), confirm = Page(ui, "PopupConfirmPurchase", "ConfirmPurchase", parent);
        Transform noVideo = Page(ui, "PopupNoVieoAvaible", "NoVieoAvaible", parent);
        // The eight texts are in a fixed order: four on the shop, two on the confirm popup, one on
        // no-video, and one on PopupNeedMoney, which is built inside the array.
        names.BtnName = new[] { Label("ShopName", sp), Label("BankText", sp), Label("ArtilleryText", sp), Label("BuyText", sp),
            Label("NoText", confirm), Label("YesText", confirm), Label("UnlockLevelsText", noVideo),
            Label("NotEnoughCoinsText", Page(ui, "PopupNeedMoney", "NeedMoney", parent)) };
        Add<ShopManager>("ShopManager").UIServ = ui;
        return noVideo;
    }

    static void SoundClick() { var s = Add<StartClick>("SoundClick"); s.click = Clip("click"); s.back = Clip("back"); }

    /// <summary>
    /// The default value is 0.
    /// </summary>
    static PlayerPreference Pref(string key, int value = 0) => new PlayerPreference { key = key, defaultValue = value };

    // The managers kept across scenes, built with the home scene.
    static void Managers()
    {
        // Everything built in Managers goes under this root.
        Transform root = Go("Managers").AddComponent<DontDestroyForManagersRoot>().transform;
        var pp = Add<BBPlayerPref>("BBPlayerPref", root);
        pp.Sound = new PlayerPreferenceBool { key = "Sound", defaultValue = true };
        pp.Music = new PlayerPreferenceBool { key = "Music", defaultValue = true };
        pp.Coins = Pref("Coins");
        pp.MaxCoins = Pref("MaxCoins");
        pp.Nb_useBonus = Pref("Nb_useBonus");
        pp.Nb_Purchase = Pref("Nb_Purchase");
        pp.bonusCpt = new PlayerPreferenceArrayInt { key = "bonusCpt", defaultValue = 1 };
        pp.allLevelsUnlock = new PlayerPreferenceBool { key = "allLevelsUnlock" };
        pp.starPerLevel = new PlayerPreferenceArrayInt { key = "starPerLevel" };
        pp.LevelTutoLocker = new PlayerPreferenceArrayBool { key = "LevelTutoLocker" };
        pp.lastFbShare = new PlayerPreferenceDateTime { key = "lastFbShare" };
        pp.pref_buyInApp = new PlayerPreferenceBool { key = "pref_buyInApp" };
        // Eight bonus prices.
        pp.bonusPrice = new[] { 300, 300, 300, 200, 200, 400, 400, 400 };
        pp.buy = Clip("buy"); pp.blocked = Clip("blocked"); pp.victory = Clip("victory", 2f); pp.twister = Clip("twister");

        var ach = Add<BBAchievments>("BBAchievments", root);
        // Every public PlayerPreference field gets the key "achievement_" plus its field name, and
        // fields of other types are left alone. This must run before the leaderboard list below
        // reads ach.winner.
        foreach (var f in typeof(BBAchievments).GetFields())
            if (f.FieldType == typeof(PlayerPreference)) f.SetValue(ach, Pref("achievement_" + f.Name));

        var lb = Add<LeaderboardPlayerPref>("LeaderboardPlayerPref", root);
        lb.observers = new List<LeaderboardPlayerPref.A>
        {
            new LeaderboardPlayerPref.A { leaderboard = "leaderboard_coins", preference = new ScriptFieldPlayerPreference { f = pp.MaxCoins } },
            new LeaderboardPlayerPref.A { leaderboard = "leaderboard_wins", preference = new ScriptFieldPlayerPreference { f = ach.winner } },
        };

        var notif = Add<LocalNotif>("LocalNotif", root);
        notif.Android = true;
        notif.app_name = new TranslatedString { key = "app_name" };
        // Three notifications, on days 1, 3 and 7, all active and using the same text key.
        notif.notifs = new[] { 1, 3, 7 }.Select(d => new Notif { active = true, day = d, text = new TranslatedString { key = "res_notif" } }).ToArray();

        Add<CollectionEventManager>("CollectionEventManager", root);
        Add<CloudDatas>("CloudDatas", root);
        Add<FontPicker>("FontPicker", root).defaultFont = font;
        var levels = Add<LevelsManagerPrefab>("LevelsManagerPrefab", root);
        // The first one gets the level prefabs, kept like it, with the prefabs they use (the only other roots yet).
        if (LevelsManagerPrefab.Instance) return;
        levels.prefabs = LevelPrefabs();
        // Resources.FindObjectsOfTypeAll also returns inactive objects. Each parentless one found
        // is kept across scene loads.
        foreach (GameObject g in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
            if (g.transform.parent == null) UnityEngine.Object.DontDestroyOnLoad(g);
    }

    // "SceneMenu", the home.
    static void Menu()
    {
        // The managers are built first, before the rest of the home scene.
        Managers();
        SoundClick();
        Camera(new Vector3(0, 5, -20));
        var ui = UIServer("Home");
        var home = Go("HomeManager").AddComponent<HomeManager>();
        home.UIServ = ui;
        home.clic = Clip("clic");
        home.cutsound = Clip("cutsound");

        Transform page = Page(ui, "Home");
        var names = Add<NameButton3>("NameButton3", ui.transform);
        // The five slots are filled below in this order: 3 SettingsText, 4 PrivacyText, then 0–2
        // the Quit texts.
        names.BtnName = new Text[5];
        Add<NamePlay>("NamePlay", page).play = Label("PlayText", page);
        names.BtnName[3] = Label("SettingsText", page);
        home.versionNumber = Label("VersionNumber", page);
        home.GameServiceIcon = Add<Image>("GameServiceIcon", page);
        home.GameServicesConnect = Label("GameServicesText", page);
        // The sprites are in the order SignedIn, then SignedOut.
        home.GameServicesImages = new[] { new Sprite { name = "SignedIn" }, new Sprite { name = "SignedOut" } };

        page = Page(ui, "Settings");
        names.BtnName[4] = Label("PrivacyText", page);
        home.SoundCrossImg = Add<Image>("SoundCross", page).gameObject;
        home.MusicCrossImg = Add<Image>("MusicCross", page).gameObject;
        home.verticalLayout = Add<VerticalLayoutGroup>("Buttons", page);
        home.facebookBTN = Go("FacebookButton", page);
        home.restoreBTN = Go("RestoreButton", page);

        page = Page(ui, "Quit");
        names.BtnName[0] = Label("QuitText", page);
        names.BtnName[1] = Label("QuitYesText", page);
        names.BtnName[2] = Label("QuitNoText", page);

        page = Page(ui, "Alert");
        home.alertText = Label("AlertText", page);

        page = Page(ui, "GameService");
        home.GameServiceBtn = new[] { Add<Button>("AchievementsButton", page), Add<Button>("LeaderboardsButton", page) };
        // An empty array, so there are no test buttons.
        home.TestButtons = new GameObject[0];

        home.LeftSpawn = Go("LeftSpawn").transform;
        home.LeftSpawn.position = new Vector3(-30, 0, 0);
        // The spawns face each other. Euler y 90 turns the left one at x -30 toward +X, and -90
        // turns the right one at x 30 toward -X.
        home.LeftSpawn.rotation = Quaternion.Euler(0, 90, 0);
        home.RightSpawn = Go("RightSpawn").transform;
        home.RightSpawn.position = new Vector3(30, 0, 0);
        home.RightSpawn.rotation = Quaternion.Euler(0, -90, 0);
        home.BouncingBB = Host.Prefab(Go("BouncingBB"));
        home.BouncingBB.AddComponent<BouncingBB>();
        var cage = home.BouncingBB.AddComponent<BouncingBBCage>();
        cage.moveForward = true;
        // The BouncingBBCage points back at the same prefab that carries it.
        cage.BB = home.BouncingBB;
    }
}
