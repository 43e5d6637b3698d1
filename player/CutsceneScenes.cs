// The three cutscenes: under a root named as BBCage expects, the cameras, the sounds, the next
// scene, and a director "CinematicManager" whose Animator clip (the timeline) calls the animation-event scripts on it.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The root, its cameras (the second inactive), SceneLoader, SoundClick and the director with its managers and timeline.
    static GameObject Cutscene(string root, params string[] events)
    {
        // The caller names only the root. The director returned is the root's child, so each
        // cutscene reaches the root through d.transform.parent.
        Transform r = Go(root).transform;
        SoundClick();
        // Only Camera0 is tagged MainCamera, and Camera1 starts inactive. cm.cam keeps them at
        // indices 0 and 1, which are the ints the timelines pass with OnCamera.
        var cams = new[] { Add<Camera>("Camera0", r), Add<Camera>("Camera1", r) };
        cams[0].tag = "MainCamera";
        cams[1].gameObject.SetActive(false);
        var director = Go("CinematicManager", r);
        var cm = director.AddComponent<CinematicManager>();
        cm.cam = cams;
        cm.sceneLoader = Add<SceneLoader>("SceneLoader", r);
        // Builds 18 clips by index. 0–7 are bbVoice0 to bbVoice7. 8–14 keep i in the name, so they
        // are enemyVoice8 to enemyVoice14. 15–17 are cannon, explosion and cinematicMusic; for
        // example, i = 16 picks "explosion". Only cinematicMusic is 20 long. The timelines send 17
        // and 15 with PlaySound.
        director.AddComponent<SoundCinematic>().sound = Enumerable.Range(0, 18).Select(i => i < 8 ? Clip("bbVoice" + i)
            : i < 15 ? Clip("enemyVoice" + i) : Clip(new[] { "cannon", "explosion", "cinematicMusic" }[i - 15], i == 17 ? 20 : 1)).ToArray();
        // Every cutscene built here loads "SceneGame" next.
        director.AddComponent<CutsceneLoadScene>().scene = "SceneGame";
        Timeline(director, events);
        return director;
    }

    // An Animator on that object playing a clip of these events, each "time function [int]".
    static void Timeline(GameObject go, params string[] events)
    {
        var clip = new AnimationClip { name = go.name };
        // Each event is split on single spaces. e[0] is the time, parsed with the invariant
        // culture so "1.5" reads the same in any locale. e[1] is the function, and e[2], if
        // present, is the int, otherwise 0. "5 OnCamera 1" gives time 5, OnCamera, 1. A one-word
        // string throws IndexOutOfRangeException, and a bad number throws FormatException.
        foreach (string[] e in events.Select(e => e.Split(' ')))
            clip.AddEvent(new AnimationEvent { time = float.Parse(e[0], CultureInfo.InvariantCulture), functionName = e[1], intParameter = e.Length > 2 ? int.Parse(e[2]) : 0 });
        // The clip, with its events, goes onto a new Animator on that object.
        go.AddComponent<Animator>().clip = clip;
    }

    // A cutscene bubble: its child "BBBody" with a MeshCollider and a Rigidbody without gravity.
    static GameObject Bubble(string name, Transform parent, Vector3 at, bool active = true)
    {
        var bb = Go(name, parent, active);
        // Set after parenting, so at is a world position whatever the parent is.
        bb.transform.position = at;
        var body = Go("BBBody", bb.transform);
        body.AddComponent<MeshCollider>();
        // Without gravity the body keeps its placed height until something moves it.
        body.AddComponent<Rigidbody>().useGravity = false;
        return bb;
    }

    // The friends held on the gallows: a target, a frowning monster; the cannon and its bubble appear, fire, the cage bursts.
    static void CutsceneScaffold()
    {
        var d = Cutscene("Cutscene_CutsceneWorldGallows",
            "0 OnCamera 0", "0 PlaySound 17", "1 TargetNow", "1.5 SourcilMove", "1.5 EnemiesRandomVoices", "3 PopCannonAndBB",
            "3.5 BBPanicVoices", "4.5 MoveBB", "5 OnCamera 1", "5.5 PlaySound 15", "5.5 AnExplosiooon", "6 TargetNoNow",
            "6.5 HideBoom", "7 BBRandomVoices", "10 letsLoadScene");
        Transform r = d.transform.parent;
        // One inactive Target is shared by AppearTarget and HiddenTarget.
        var target = Go("Target", r, false);
        d.AddComponent<AppearTarget>().target = target;
        d.AddComponent<HiddenTarget>().target = target;
        var m = Go("CubeMonster", r).AddComponent<BBMonster>();
        m.body = Go("Body", m.transform);
        // Both eyebrows sit directly on Body, not under eye objects as in Monster.
        m.sourcil01 = Go("BBSourcil", m.body.transform);
        m.sourcil02 = Go("BBSourcil", m.body.transform);
        d.AddComponent<MoveSourcil>().monster = m.gameObject;
        var appear = d.AddComponent<AppearCannon>();
        appear.cannon = Go("Cannon", r, false);
        // Both bubbles start inactive, one unit apart at x -46 and -47. Only BBHero goes to
        // MoveBBtoCannon.
        appear.BB1 = Bubble("BBHero", r, new Vector3(-46, 58, -107), false);
        appear.BB2 = Bubble("BBFriend", r, new Vector3(-47, 58, -107), false);
        d.AddComponent<MoveBBtoCannon>().BB = appear.BB1;
        // One inactive Explosion object serves both CannonExplosion and HiddenExplosion.
        var boom = Go("Explosion", r, false);
        d.AddComponent<CannonExplosion>().explosion = boom;
        d.AddComponent<HiddenExplosion>().explosion = boom;

        var cage = Go("Cage", r);
        cage.transform.position = new Vector3(-40, 58, -100);
        var ce = cage.AddComponent<CageExplosion>();
        ce.BouncyEffect = new PhysicMaterial { bounciness = 1 };
        ce.Sparkles = Fx("Sparkles");
        // The BubbleBlast prefab has two Rigidbodies: one on BBBody and one on its child BBPoids,
        // each with its own sphere. Unity simulates them as separate bodies.
        ce.BubbleBlast = Host.Prefab(Go("BubbleBlast"));
        var body = Go("BBBody", ce.BubbleBlast.transform);
        body.AddComponent<SphereCollider>();
        body.AddComponent<Rigidbody>();
        var weight = Go("BBPoids", body.transform);
        weight.AddComponent<SphereCollider>();
        weight.AddComponent<Rigidbody>();
        Go("BubbleBlastInCage", cage.transform);
        Go("CageCollider", cage.transform).tag = "CageCollider";
        foreach (string n in new[] { "CageBarreau", "CageHaut", "CageBas" }) Go(n, cage.transform);
        // The cage plays its own clip. Its event at 6 s shares its time with the director's "6
        // TargetNoNow".
        Timeline(cage, "6 ExploseMeNowForCinematic");
    }

    // Three friends appear on the island, one wobbling and cheering; a blast: they drop, one is destroyed, the others taken.
    static void CutsceneSmallIsland()
    {
        var d = Cutscene("Cutscene_SmallIsland",
            "0 OnCamera 0", "0 PlaySound 17", "1 PopBB", "1.5 BBRandomVoices", "3 PopBoom", "3 EnemiesRandomVoices",
            "3.5 DisableAnimation", "3.5 GravityOrNot", "4 RotationBB", "4 BBPanicVoices", "5 DestroyBB", "5.5 HideBoom",
            "6 OnCamera 1", "7.5 ZoomOut", "8 DepopBB", "9 letsLoadScene");
        Transform r = d.transform.parent;
        var ground = Go("Island", r);
        // Centred at y -1 and 2 high, the island's top is at y 0, three below the bubbles.
        ground.transform.position = new Vector3(0, -1, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(20, 2, 20);
        // i * 2 - 4 places BB1, BB2 and BB3 at x -2, 0 and 2, all inactive at first.
        var bb = Enumerable.Range(1, 3).Select(i => Bubble("BB" + i, r, new Vector3(i * 2 - 4, 3, 0), false)).ToArray();
        bb[0].AddComponent<BBScript>();
        // Adds 120 animateBubble events, one every 0.05 s from 0 to 5.95 (i = 119), plus Youpi at
        // 1 s. The times are written with the invariant culture so Timeline parses them back
        // unchanged.
        Timeline(bb[0], Enumerable.Range(0, 120).Select(i => (i * 0.05f).ToString(CultureInfo.InvariantCulture) + " animateBubble").Append("1 Youpi").ToArray());
        // AppearBB gets all three bubbles, while HiddenBB below gets only the first two.
        var appear = d.AddComponent<AppearBB>();
        (appear.BB1, appear.BB2, appear.BB3) = (bb[0], bb[1], bb[2]);
        var hide = d.AddComponent<HiddenBB>();
        (hide.BB1, hide.BB2) = (bb[0], bb[1]);
        d.AddComponent<ActiveAnimator>().go = bb[0];
        // ActiveGravity works on all three bubbles and starts with active set to true.
        var gravity = d.AddComponent<ActiveGravity>();
        gravity.BB = bb;
        gravity.active = true;
        // The second bubble is the one rotated, and the third is the one destroyed.
        d.AddComponent<RotateBB>().BBtoRotate = bb[1];
        d.AddComponent<DestroyBBAfterShock>().BB = bb[2];
        var boom = Go("Explosion", r, false);
        d.AddComponent<AppearExplosion>().explosion = boom;
        d.AddComponent<HiddenExplosion>().explosion = boom;
        var zoom = d.AddComponent<CameraOut>();
        // CameraOut drives Camera1, which starts inactive. The Animator added to it has no
        // controller here.
        zoom.camout = d.GetComponent<CinematicManager>().cam[1];
        zoom.camout.gameObject.AddComponent<Animator>();
        d.AddComponent<AnimBBShake>();
    }

    // On the train: riders held still, the hero into the cannon, the cage bursts, victory and firework; the cannon goes.
    static void CutsceneTrain()
    {
        var d = Cutscene("Cutscene_Train2",
            "0 OnCamera 0", "0 PlaySound 17", "0.5 NoRgdBd", "1.5 EnemiesRandomVoices", "2 MoveBB", "2.5 PlaySound 15",
            "3 OnCamera 1", "3.5 ItsVictory", "4 SuccessBB", "4.5 BBRandomVoices", "6 PopCannonAndBB", "7 letsLoadScene");
        Transform r = d.transform.parent;
        // Three cages at x 2, 4 and 6, y 9, z 70. Each is a Bubble with its own BBCage and victory
        // clip.
        var cages = Enumerable.Range(1, 3).Select(i => Bubble("Cage" + i, r, new Vector3(i * 2, 9, 70))).ToArray();
        foreach (var c in cages) c.AddComponent<BBCage>().victory = Clip("victory");
        var v = Enumerable.Range(1, 3).Select(i => Bubble("BBV" + i, r, new Vector3(i * 2, 9, 75))).ToArray();
        var f = Enumerable.Range(1, 3).Select(i => Go("BBF" + i, r)).ToArray();
        // All three BBF objects start at (0, 30, 0) with no collider or Rigidbody.
        foreach (var g in f) g.transform.position = new Vector3(0, 30, 0);
        var hero = Bubble("BBHero", r, new Vector3(0, 9, 78));
        // Seven bubbles in this order: the three cages, the three BBV, then the hero.
        d.AddComponent<NoRigidNoBody>().BB = cages.Concat(v).Append(hero).ToArray();
        d.AddComponent<MoveBBtoCannon2>().BB = hero;
        var vs = d.AddComponent<VictorySound>();
        // The youhou clip is 2 long. VictorySound gets the three cages.
        vs.youhou = Clip("youhou", 2);
        vs.BB = cages;
        var sf = d.AddComponent<SuccessFirework>();
        (sf.BB1, sf.BB2, sf.BB3, sf.BBF1, sf.BBF2, sf.BBF3, sf.BBV1, sf.BBV2, sf.BBV3) = (cages[0], cages[1], cages[2], f[0], f[1], f[2], v[0], v[1], v[2]);
        var hc = d.AddComponent<HiddenCannon>();
        // Unlike the gallows cutscene, this Cannon starts active.
        hc.cannon = Go("Cannon", r);
        hc.BB1 = hero;
        var cage = Go("CageLoco", r).AddComponent<CageExplosionForCinematic>();
        // The locomotive cage's event at 3 s falls with the director's "3 OnCamera 1".
        Timeline(cage.gameObject, "3 ExploseMeNowForCinematic");
    }
}
