// "LevelSelector 1": the scrolling map of the worlds, its level cubes, its UI pages and popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using W = LevelSelectorManager.enumLevelSelectorWorldType;

public static partial class Scenes
{
    static void LevelSelector()
    {
        SoundClick();
        // Places the camera at (40.5, -65, -49) with the far clip plane at 40, so only nearby map
        // parts render.
        var cam = Camera(new Vector3(40.5f, -65, -49));
        cam.farClipPlane = 40;
        // The SceneLoader sits on the camera's own object.
        cam.gameObject.AddComponent<LevelSelectorCamera2>().sceneLoader = cam.gameObject.AddComponent<SceneLoader>();

        var scroll = Add<ScrollRect>("ScrollView");
        var content = Go("Content", scroll.transform).AddComponent<RectTransform>();
        scroll.content = content;

        var cube = Host.Prefab(Go("LevelCube")).AddComponent<LevelSelectorCube>();
        cube.gameObject.AddComponent<BoxCollider>();
        // The level cube is scaled 3 and holds three star objects and a video image.
        cube.transform.localScale = Vector3.one * 3;
        cube.stars = new[] { Go("Star1", cube.transform), Go("Star2", cube.transform), Go("Star3", cube.transform) };
        cube.videoImage = Add<Image>("VideoImage", cube.transform);

        var lsm = Add<LevelSelectorManager>("LevelSelectorManager");
        lsm.content = content;
        lsm.scrollView = scroll;
        lsm.listWorlds = new List<W>();
        // Walks the enum from EmptyBegin to EmptyEnd inclusive. Each value must have a
        // LevelSelectorManager field named value + "Prefab", or GetField returns null and SetValue
        // throws. The two ends get no cube, so they get no points.
        for (W w = W.EmptyBegin; w <= W.EmptyEnd; w++)
        {
            lsm.listWorlds.Add(w);
            typeof(LevelSelectorManager).GetField(w + "Prefab").SetValue(lsm, MapWorld(w.ToString(), w == W.EmptyBegin || w == W.EmptyEnd ? null : cube));
        }

        var ui = UIServer("LvSelectUI");
        Transform popups = Go("Popups", ui.transform).transform;
        var lvUI = Add<LvSelectUIManager>("LvSelectUIManager");
        lvUI.UIServ = ui;
        lvUI.clic = Clip("clic");
        Transform page = Page(ui, "LvSelectUI");
        // Holds one price label, placed on BtnUnlockLevels.
        lvUI.inAppPrice = new[] { Label("UnlockPrice", Add<Button>("BtnUnlockLevels", page).transform) };
        Add<Button>("BtnHome", page);
        Add<Button>("BtnShop", page);
        // The shop's popups go under Popups, and the unlock button is added to the no-video popup
        // Shop returns.
        lsm.btnInAppFromNoVideo = Add<Button>("BtnInAppFromNoVideo", Shop(ui, popups)).gameObject;
        page = Page(ui, "Alert");
        lvUI.alertText = Label("AlertText", page);
    }

    // A world of the map (a prefab): its ends "Left" and "Right", and child 1 "Map", shown while in
    // view, holding its reperes (left end, right end, bottom) and its 20 level points.
    static LevelSelectorBG MapWorld(string name, LevelSelectorCube cube)
    {
        var bg = Host.Prefab(Go(name)).AddComponent<LevelSelectorBG>();
        Go("Left", bg.transform).transform.localPosition = new Vector3(-37.5f, 0, 0);
        Transform map = Go("Map", bg.transform).transform;
        Go("Right", bg.transform).transform.localPosition = new Vector3(37.5f, 0, 0);
        // An empty default, kept by the two end worlds because they return next.
        bg.reperes = new LevelSelectorRepere[0];
        if (cube == null) return bg;
        bg.cubePrefab = cube;
        // The reperes sit at local (-35, 0), (35, 0) and (0, -20) inside Map.
        bg.reperes = new[] { Repere(map, -35, 0), Repere(map, 35, 0), Repere(map, 0, -20) };
        for (int i = 0; i < 20; i++)
            Add<LevelSelectorPoint>("Point" + (i + 1), map).transform.localPosition = new Vector3(-33.25f + i * 3.5f, i % 2 * 5, 0);
        return bg;
    }

    static LevelSelectorRepere Repere(Transform map, float x, float y)
    {
        var r = Add<LevelSelectorRepere>("Repere", map);
        r.transform.localPosition = new Vector3(x, y, 0);
        return r;
    }
}
