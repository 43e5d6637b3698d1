/*
 * Plays the cutscene scenes and checks how they are entered and left, and what their timelines do
 * to their objects and sounds. Open loads a cutscene through SceneLoader and records in start the
 * time its timeline begins. At then runs frames until a time counted from start, gathering every
 * sound playing into heard. Tests call At with rising times and assert on objects under root
 * through O. Because start, root and heard are static and shared, each test must call Open before
 * At or O.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ToLoad = BBPlayerPref.enumSceneToLoad;

// The three cutscenes: played from home and after a win, skipped, and their timelines acting on their objects and sounds.
[Collection("Game")]
public class CutsceneTests : GameTest
{
    /// <summary>
    /// This is the game time of the frame that starts the timeline, one frame after the scene
    /// became active.
    /// </summary>
    static float start;
    static Transform root;
    /// <summary>
    /// A missing path throws here rather than giving null, so tests look for objects that should be
    /// gone with root.Find instead.
    /// </summary>
    static GameObject O(string path) => root.Find(path).gameObject;
    /// <summary>
    /// Open clears it, so it holds the sounds heard since the current cutscene started.
    /// </summary>
    static readonly HashSet<string> heard = new HashSet<string>();

    // Loads the cutscene as a scene's SceneLoader does (through Loading); its timeline starts on the next frame.
    static void Open(string scene, string rootName)
    {
        Menu();
        new GameObject("Loader").AddComponent<SceneLoader>().letsLoadScene(scene);
        // The load passes through the Loading scene, so this allows up to five frames for the
        // cutscene to become active before the assert.
        for (int i = 0; i < 5 && Host.ActiveScene != scene; i++) Host.Frame();
        Assert.Equal(scene, Host.ActiveScene);
        root = GameObject.Find(rootName).transform;
        heard.Clear();
        start = Time.time + Host.FrameTime;
    }

    // Runs until that time of the timeline, keeping the sounds heard.
    static void At(float t)
    {
        // Sampling the playing sounds each frame keeps short sounds that start and stop between
        // two calls of At.
        while (Time.time < start + t) { Host.Frame(); heard.UnionWith(SoundEventManager.I.Playing()); }
    }

    [Fact]
    public void FirstPlayRunsTheFirstCutsceneThenTheFirstLevel()
    {
        Menu();
        Program.Command("press HomeManager launchPlay");
        Host.Run(1);
        Assert.Equal(("SceneCutsceneScaffold", ToLoad.cinematic1), (Host.ActiveScene, BBPlayerPref.Instance.sceneNeedToLoad));
        // Launching the first play goes through the Loading scene to the Scaffold cutscene without
        // logging an error, and the log is then cleared so that the next checks only see the
        // scenes loaded afterwards.
        Assert.DoesNotContain(Log, l => l.StartsWith("Error"));
        Log.Clear();
        Host.Run(10);
        Assert.Equal((ToLoad.game, 0), (BBPlayerPref.Instance.sceneNeedToLoad, LevelsManagerPrefab.Instance.lvToLoad));
        // When the cutscene ends it goes back through Loading before SceneGame, and lvToLoad 0
        // makes it the first level.
        Assert.Equal("Scene loaded: Loading", Log.First(l => l.StartsWith("Scene loaded")));
        Assert.Equal("SceneGame", Host.ActiveScene);
        Assert.Contains("Scene loaded: SceneGame", Log);
        Assert.True(GameObject.Find("CubeMonster"));
    }

    [Theory]
    [InlineData("SceneCutsceneScaffold", "Cutscene_CutsceneWorldGallows", "key Escape")]
    [InlineData("SceneCutsceneTrain", "Cutscene_Train2", "press CinematicManager skipCinematic")]
    public void EscapeOrTheSkipButtonGoesStraightToTheLevel(string scene, string rootName, string skip)
    {
        Open(scene, rootName);
        At(2);
        Log.Clear();
        // The skip goes straight to SceneGame, with no Loading scene between.
        Program.Command(skip);
        Assert.Equal("SceneGame", Host.ActiveScene);
        Assert.Contains("Scene loaded: SceneGame", Log);
        Assert.DoesNotContain("Scene loaded: Loading", Log);
    }

    [Fact]
    public void NextLevelAfterAWinPlaysTheCutsceneItsFileNamesFirst()
    {
        PlayerPrefs.SetInt("starPerLevel0", 1);
        Menu();
        // The level at index 10 names cutscene 2, so loading it should go first to the SmallIsland
        // cutscene.
        Assert.Equal(2, LevelsManagerPrefab.Instance.LevelList[10].nbCinematic);
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneGame");
        Host.Frame();
        Assert.Equal("SceneGame", Host.ActiveScene);
        LevelsManagerPrefab.Instance.lvToLoad = 10; // level 11, as a win of level 10 leaves it
        Object.FindObjectOfType<SceneLoader>().letsLoadScene("SceneGame");
        Host.Run(0.2f);
        Assert.Equal(("SceneCutsceneSmallIsland", ToLoad.cinematic2), (Host.ActiveScene, BBPlayerPref.Instance.sceneNeedToLoad));
        Host.Run(10);
        Assert.Equal(("SceneGame", ToLoad.game, 10), (Host.ActiveScene, BBPlayerPref.Instance.sceneNeedToLoad, LevelsManagerPrefab.Instance.lvToLoad));
    }

    [Fact]
    public void ScaffoldShowsTheTargetAndCannonFiresAndTheCageBursts()
    {
        Open("SceneCutsceneScaffold", "Cutscene_CutsceneWorldGallows");
        At(0.5f);
        Assert.False(O("Target").activeSelf || O("Cannon").activeSelf || O("BBHero").activeSelf);
        At(1.75f);
        Assert.True(O("Target").activeSelf);
        // By 1.75 seconds the monster's eyebrow is turned to about 180 degrees, within one degree.
        Assert.Equal(180, O("CubeMonster/Body/BBSourcil").transform.localEulerAngles.z, 1);
        At(3.25f);
        Assert.True(O("Cannon").activeSelf && O("BBHero").activeSelf && O("BBFriend").activeSelf);
        At(4.75f);
        Rigidbody hero = O("BBHero/BBBody").GetComponent<Rigidbody>();
        // The hero is held kinematic at a fixed spot, checked to 0.01.
        Assert.True(hero.isKinematic && Vector3.Distance(hero.position, new Vector3(-44.487f, 58.274f, -106.932f)) < 0.01f);
        At(5.75f);
        Assert.True(O("Explosion").activeSelf && O("Camera1").activeSelf && !O("Camera0").activeSelf);
        Assert.True(Vector3.Distance(O("Explosion").transform.position, new Vector3(-44.42f, 58.33f, -107.01f)) < 0.01f);
        At(6.25f);
        Assert.False(O("Target").activeSelf || O("Cage/BubbleBlastInCage").activeSelf || O("Cage/CageBas").activeSelf);
        // The cage collider is destroyed while the other cage parts are only hidden, and the bars
        // gain a Rigidbody so they can fall.
        Assert.Null(root.Find("Cage/CageCollider"));
        Assert.NotNull(O("Cage/CageBarreau").GetComponent<Rigidbody>());
        Transform freed = GameObject.Find("BubbleBlast(Clone)").transform;
        Assert.Equal(("BubbleBlastInCage", 1f), (freed.tag, Quaternion.Dot(freed.rotation, freed.rotation))); // a unit rotation
        At(6.75f);
        Assert.False(O("Explosion").activeSelf);
        At(9.5f);
        Assert.False(O("Cage").activeSelf);
    }

    [Fact]
    public void SmallIslandFriendsWobbleFallAndAreTaken()
    {
        Open("SceneCutsceneSmallIsland", "Cutscene_SmallIsland");
        At(1.25f);
        Assert.True(O("BB1").activeSelf && O("BB2").activeSelf && O("BB3").activeSelf);
        // A local scale other than 1 shows the wobble animation running.
        Assert.NotEqual(1f, O("BB1").transform.localScale.x);
        At(3.25f);
        Assert.True(O("Explosion").activeSelf);
        At(3.75f);
        Vector3 scale = O("BB1").transform.localScale;
        Assert.False(O("BB1").GetComponent<Animator>().enabled);
        Assert.True(O("BB2/BBBody").GetComponent<Rigidbody>().useGravity);
        At(4.25f);
        // Once its Animator is disabled at 3.75 seconds, BB1 keeps the scale it had then.
        Assert.Equal(scale, O("BB1").transform.localScale);
        Assert.NotEqual(Quaternion.identity, O("BB2").transform.rotation);
        At(5.25f);
        // BB3 is destroyed, not hidden.
        Assert.Null(root.Find("BB3"));
        At(7.75f);
        Assert.False(O("Explosion").activeSelf || O("Camera1").GetComponent<Animator>().enabled);
        At(8.25f);
        Assert.False(O("BB1").activeSelf || O("BB2").activeSelf);
        Assert.Contains("youpi", heard);
        // The youpi sound was heard, and BB1's body has fallen below a height of 3.
        Assert.True(O("BB1/BBBody").transform.position.y < 3);
    }

    [Fact]
    public void TrainFreesTheCagesWithTheVictorySoundAndTheFirework()
    {
        Open("SceneCutsceneTrain", "Cutscene_Train2");
        At(0.75f);
        // All four bodies start kinematic, so the physics does not move them until the timeline
        // frees them.
        Assert.All(new[] { "Cage1", "Cage3", "BBV2", "BBHero" }, n => Assert.True(O(n + "/BBBody").GetComponent<Rigidbody>().isKinematic));
        At(2.25f);
        Assert.Equal(new Vector3(-1.2f, 8.5f, 81.99f), O("BBHero/BBBody").transform.position);
        At(3.25f);
        Assert.True(O("CageLoco").GetComponent<CageExplosionForCinematic>().exploseNow);
        At(3.75f);
        // By 3.75 seconds Cage2 no longer refers to a victory object, and the youhou victory sound
        // has played.
        Assert.Null(O("Cage2").GetComponent<BBCage>().victory);
        Assert.Contains("youhou", heard);
        At(4.25f);
        Assert.Null(root.Find("Cage1"));
        // BBF3 and BBV1 stand at the origin at 4.25 seconds.
        Assert.Equal(Vector3.zero, O("BBF3").transform.position);
        Assert.Equal(Vector3.zero, O("BBV1").transform.position);
        At(6.25f);
        Assert.False(O("Cannon").activeSelf || O("BBHero").activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CutsceneSoundsFollowTheSoundSetting(bool sound)
    {
        PlayerPrefs.SetInt("Sound", sound ? 1 : 0);
        Open("SceneCutsceneTrain", "Cutscene_Train2");
        At(5);
        // With sound on, the music, cannon, youhou and at least one enemyVoice sound are all heard
        // within 5 seconds. With sound off, no sound at all is heard.
        Assert.Equal(sound, new[] { "cinematicMusic", "cannon", "youhou" }.All(heard.Contains) && heard.Any(c => c.StartsWith("enemyVoice")));
        Assert.Equal(sound, heard.Any());
    }
}
