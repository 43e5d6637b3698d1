// "SceneGame": the playing camera and its shots, the GameManager's pages and popups; the prefabs the level files name
// (worlds, monsters, cages, a bomb barrel), which the kept LevelsManagerPrefab builds the levels from.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Every object Shape makes shares this one mesh and this one material.
    /// </summary>
    static readonly Mesh mesh = new Mesh { name = "Blank" };
    static readonly Material blank = new Material { name = "Blank" };

    /// <summary>
    /// Builds the playing scene: camera, cannon, the three shot prefabs, loaders, GameUI, then
    /// Spells. It returns the UIServer so Tuto can add pages to it.
    /// </summary>
    static UIServerNix Game()
    {
        SoundClick();
        var cam = Camera(new Vector3(0, 7, -12));
        // From (0, 7, -12) the camera looks down and ahead at (0, 1, 6), over the cannon placed at
        // (0, 4, -6).
        cam.transform.LookAt(new Vector3(0, 1, 6));
        cam.gameObject.AddComponent<Thinksquirrel.CShake.CameraShake>();
        var mgc = cam.gameObject.AddComponent<MainGameCamera>();
        mgc.introFrom = new Vector3(0, 14, -26);
        mgc.cannon = Go("Cannon").transform;
        mgc.cannon.position = new Vector3(0, 4, -6);
        var shot = Host.Prefab(Go("BBFire"));
        // The normal shot keeps its Ball as the child BBBody with a solid collider. The ice and
        // glass shots are parentless trigger Balls of mass 10, each made a prefab itself.
        var fire = Ball("BBBody", shot.transform, 10).AddComponent<BBScriptFire>();
        fire.choc = Clip("choc");
        fire.cagechoc = Clip("cagechoc");
        var ice = Ball("BBFireIce", null, 10, true).AddComponent<SceneBBIce>();
        ice.explodeFX = IceBurst();
        ice.icetransfo = Clip("icetransfo");
        var glass = Ball("BBFireGlass", null, 10, true).AddComponent<SceneBBGlass>();
        glass.explodeFX = Fx("GlassExplosion");
        glass.glasstransfo = Clip("glasstransfo");
        // Index 0 is the normal shot, 1 the ice shot and 2 the glass shot.
        mgc.bbFire = new[] { shot, Host.Prefab(ice.gameObject), Host.Prefab(glass.gameObject) };
        Add<SceneLoader>("SceneLoader");
        Add<SceneBuildingManagerPrefab>("SceneBuildingManagerPrefab");
        var ui = GameUI();
        Spells();
        return ui;
    }

    // The prefabs the level files name, kept with the LevelsManagerPrefab that builds the levels from them.
    static GameObject[] LevelPrefabs()
    {
        // One Explosion effect is shared by the bomb, the cage and all four monsters.
        GameObject fx = Fx("Explosion");
        var w2 = World("World02", "Loco", new Vector3(-11, 2, 8), new Vector3(2, 4, 20));
        w2.AddComponent<BBWorld_TrainWorld>();
        var w3 = World("World03", "WoodLog", new Vector3(-16, -1, 8), new Vector3(4, 1, 1));
        w3.AddComponent<BBWorld_WorldRaft>();
        // Find reaches the WoodLog decor object that World created under World03.
        Transform log = w3.transform.Find("WoodLog");
        // A 9-mass Rigidbody with Floater settings of height 0.5 and damping 0.5.
        log.gameObject.AddComponent<Rigidbody>().mass = 9;
        var floater = log.gameObject.AddComponent<Floater>();
        floater.floatHeight = 0.5f;
        floater.bounceDamp = 0.5f;
        var bomb = Box("BombBarrel", null, Vector3.zero, new Vector3(1.6f, 2, 1.6f), 9);
        bomb.tag = "BBObj";
        // The bomb shares layer 13 with the monster bodies built by Monster.
        bomb.layer = 13;
        bomb.AddComponent<BBObject>().IceableObj = true;
        var bb = bomb.AddComponent<BBBomb>();
        bb.explosion = fx;
        bb.iceExplosion = IceBurst();
        bb.explosionSound = Clip("explosion");
        bb.radius = 4;
        bb.power = 10000;
        // Nine prefabs: the three worlds, the bomb, the cage, and four monsters of heights 2, 3,
        // 1.6 and 2.4.
        return new[]
        {
            World("World01", "House", new Vector3(-10, 2, 15), new Vector3(3, 4, 3)), w2, w3, Host.Prefab(bomb), Cage(fx),
            Monster("CubeMonster", 2, fx), Monster("RectangleMonster", 3, fx), Monster("TriangleMonster", 1.6f, fx), Monster("BarilMonster", 2.4f, fx),
        };
    }

    // The GameManager and its UI: pages, popups, the monster icon, the texts.
    static UIServerNix GameUI()
    {
        var gm = Add<GameManager>("GameManager");
        var ui = gm.UIServ = UIServer("SkipIntro");
        gm.star1 = Clip("star1"); gm.star2 = Clip("star2"); gm.star3 = Clip("star3");
        gm.clic = Clip("clic"); gm.back = Clip("back"); gm.boxopen = Clip("boxopen");
        gm.musicGameOver = Clip("musicGameOver", 30);
        // Index 0 stays null, and indices 1–4 hold sprites named Cube, Rectangle, Triangle and
        // Baril.
        gm.SpriteEntity = new[] { null, "Cube", "Rectangle", "Triangle", "Baril" }.Select(n => n == null ? null : new Sprite { name = n }).ToArray();
        gm.Ask4RateCpt = Pref("Ask4RateCpt");
        gm.bounceMat = new PhysicMaterial { bounciness = 1 };
        Glass(gm);

        // The icon has an Image, an inactive Cross image inside it, and a Count label.
        var icon = Host.Prefab(Go("MonsterIcon"));
        icon.AddComponent<RectTransform>();
        Go("Cross", Add<Image>("Image", icon.transform).transform, false).AddComponent<Image>();
        Label("Count", icon.transform);
        gm.MonsterIcon = icon;

        Page(ui, "SkipIntro");
        Transform page = Page(ui, "GameUI");
        gm.LvDisplay = Label("LvDisplay", page);
        gm.MonsterPanel = Go("MonsterPanel", ui.transform).AddComponent<RectTransform>(); // on no page: counted after the end too
        // Three inactive CageLost icons sit on the GameUI page.
        gm.CageIconList = Enumerable.Range(1, 3).Select(i => Go("CageLost" + i, page, false)).ToArray();
        string[] spells = { "BonusMeteors", "BonusBB", "BonusCataclysm" };
        gm.btnsSpellCallers = spells.Select(s => Add<Button>("Btn" + s, page)).ToArray();
        // Holds four buttons: the three spell buttons, then BtnPause.
        gm.btnLockedEndGame = gm.btnsSpellCallers.Append(Add<Button>("BtnPause", page)).ToArray();
        // Each spell also gets a page named after it, such as "BonusMeteors".
        foreach (string s in spells) Page(ui, s);

        var names = Add<NameButton2>("NameButton2", ui.transform);
        // The five slots are filled across pages: 0 PauseText, 1 GoodJobText, 2 GameOverText, 3
        // OtherGamesText, 4 Ask4RateText.
        names.BtnName = new Text[5];
        page = Page(ui, "Pause");
        names.BtnName[0] = Label("PauseText", page);
        names.BtnName[3] = Label("OtherGamesText", page);
        Page(ui, "ConfirmRetry");
        page = Page(ui, "WinPanel");
        names.BtnName[1] = Label("GoodJobText", page);
        gm.LvDisplayWin = Label("LvDisplayWin", page);
        gm.DisplayCoinsReward = Label("CoinsReward", page);
        // Star1 to Star3 are pages nested inside WinPanel, with no page name of their own.
        for (int i = 1; i <= 3; i++) Page(ui, "Star" + i, null, page);
        page = Page(ui, "LosePanel");
        names.BtnName[2] = Label("GameOverText", page);
        Transform window = Go("Window", Page(ui, "Ask4Rate")).transform;
        Add<Toggle>("Toggle", window);
        names.BtnName[4] = Label("Ask4RateText", window);
        // With no parent given, Shop puts its popups under the UIServer.
        Shop(ui);
        return ui;
    }

    static GameObject Fx(string name)
    {
        var g = Host.Prefab(Go(name));
        // Every effect prefab carries autoDestroy.
        g.AddComponent<autoDestroy>();
        return g;
    }

    static GameObject Shape(string name, Transform parent, Vector3 at)
    {
        var g = Go(name, parent);
        // The position is local, relative to parent, or the world when parent is null.
        g.transform.localPosition = at;
        g.AddComponent<MeshFilter>().mesh = mesh;
        g.AddComponent<MeshRenderer>().material = blank;
        return g;
    }

    // A box of that size (a Rigidbody of that mass when mass > 0).
    static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, float mass = 0)
    {
        var g = Shape(name, parent, at);
        g.AddComponent<BoxCollider>().size = size;
        // With the default mass 0 the box stays a static collider; Ground, RoofOfTheWorld and Part
        // are built this way.
        if (mass > 0) g.AddComponent<Rigidbody>().mass = mass;
        return g;
    }

    // A bubble of radius 0.5 flying without gravity.
    static GameObject Ball(string name, Transform parent, float mass, bool trigger = false)
    {
        var g = Shape(name, parent, Vector3.zero);
        // A SphereCollider keeps Unity's default radius of 0.5.
        g.AddComponent<SphereCollider>().isTrigger = trigger;
        var rb = g.AddComponent<Rigidbody>();
        rb.mass = mass;
        rb.useGravity = false;
        return g;
    }

    // A world: its ground (top at y 0), roof, spell pointer, victory sounds, and a decor part that counts its achievement when hit.
    static GameObject World(string name, string decor, Vector3 decorAt, Vector3 decorSize)
    {
        var w = Host.Prefab(Go(name));
        w.AddComponent<BBWorld>();
        // Centred at (0, -1, 8) with size 24×2×20, the ground's top is at y 0. It spans x -12 to
        // 12 and z -2 to 18.
        Box("Ground", w.transform, new Vector3(0, -1, 8), new Vector3(24, 2, 20)).tag = "GameGround";
        // A 200×200 box sits 40 above the ground.
        Box("RoofOfTheWorld", w.transform, new Vector3(0, 40, 8), new Vector3(200, 1, 200));
        Go("CubePointer", w.transform).transform.localPosition = new Vector3(0, 6, 8);
        Add<VictoryBBCage>("SoundVictory", w.transform).sounds = new[] { Clip("youhou"), Clip("hourra") };
        Transform d = Go(decor, w.transform).transform;
        d.localPosition = decorAt;
        // The decor's Part is a static box of decorSize carrying AchievsCollisions, its Shock
        // effect and punch clip.
        var a = Box("Part", d, Vector3.zero, decorSize).AddComponent<AchievsCollisions>();
        a.shock = Fx("Shock");
        a.punch = Clip("punch");
        return w;
    }

    // A monster of that height standing on y 0 (its root is at y 2): Body with its eyes and hat; the rectangle breaks.
    static GameObject Monster(string name, float height, GameObject fx)
    {
        var m = Host.Prefab(Go(name)).AddComponent<BBMonster>();
        m.explosion = fx;
        m.punch = Clip("punch"); m.icepunch = Clip("icepunch"); m.glassbreak = Clip("glassbreak");
        m.hatMatLst = new[] { new Material { name = "HatBlack" }, new Material { name = "HatWhite" } };
        // With the root at y 2, a local y of height/2 - 2 puts the body's foot on 0. For height 3:
        // local y -0.5, spanning local -2 to 1.
        var body = m.body = Box("Body", m.transform, new Vector3(0, height / 2 - 2, 0), new Vector3(2, height, 2), 9);
        body.tag = "BBEnemyBody";
        body.layer = 13;
        body.AddComponent<BBMonsterElement>();
        // Local y height/2 + 0.2 puts the 0.4-high hat's base on the body's top. For height 3:
        // centre 1.7, base 1.5.
        m.hat = Box("Chapeau", body.transform, new Vector3(0, height / 2 + 0.2f, 0), new Vector3(1.2f, 0.4f, 1.2f));
        m.hat.tag = "BBEnemyHat";
        m.sourcil01 = Go("BBSourcil", Go("BBEyeLeft", body.transform).transform);
        m.sourcil02 = Go("BBSourcil", Go("BBEyeRight", body.transform).transform);
        // Only the cube gets BBCubeScript, and only the rectangle gets FractureNix with a
        // RectangleBroken prefab.
        if (name == "CubeMonster") body.AddComponent<BBCubeScript>();
        if (name == "RectangleMonster")
        {
            var f = body.AddComponent<FractureNix>();
            f.instantiateOnBreak = Host.Prefab(Go("RectangleBroken"));
            f.isRectangle = true;
        }
        return m.gameObject;
    }

    // A wooden cage (root at y 1, standing on y 0) holding a friend.
    static GameObject Cage(GameObject fx)
    {
        var cage = Box("CageWood", null, Vector3.zero, new Vector3(2, 2, 2), 9);
        cage.tag = "BubbleBlastInCage";
        cage.layer = 10;
        var c = cage.AddComponent<BBCage>();
        c.bounceMat = new PhysicMaterial { bounciness = 1 };
        // Sparklez and explosion both point to the same shared effect.
        c.Sparklez = c.explosion = fx;
        c.victory = Clip("victory");
        // Bars is a static 2×2×2 box under CageColiders, with no Rigidbody.
        Box("Bars", Go("CageColiders", cage.transform).transform, Vector3.zero, new Vector3(2, 2, 2));
        foreach (string n in new[] { "cageBarreau1", "cageBarreau2", "cageHaut", "cageBas" }) Shape(n, cage.transform, Vector3.zero);
        // The friend is a solid Ball of mass 9, tagged like the cage itself.
        var friend = Ball("BBBodyInCage", Go("BubbleBlastInCage", cage.transform).transform, 9);
        friend.tag = "BubbleBlastInCage";
        friend.AddComponent<BBGreenInCage>();
        return Host.Prefab(cage);
    }
}

public static partial class Scenes
{
    // "SceneTuto": "SceneGame" with the tutorial's manager, its two-step panel and the
    // target marker that LevelsManagerPrefab puts on the monster the tutorial file marks.
    static void Tuto()
    {
        // Builds the whole game scene first, then adds the tutorial objects on top.
        var ui = Game();
        Add<TutoManager>("TutoManager");
        Transform panel = Page(ui, "TutoPannel");
        Add<Image>("Img1", panel);
        Add<Image>("Img2", panel);
        var target = Add<CibleForTuto>("Target");
        // The Target object carries both CibleForTuto and RotationTarget.
        target.gameObject.AddComponent<RotationTarget>();
    }
}
