// The bonuses of "SceneGame": the SpellBook and its spells with their prefabs (meteor,
// thunderbolt, tornado, geyser), the ice bubble's burst, GameManager's glass materials and pieces.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Runs last in Game(). Each spell object becomes a child of SpellBook and gets the prefab it
    /// spawns and its power. The three meteorstorm spells share one Meteor prefab.
    /// </summary>
    static void Spells()
    {
        Transform book = Add<SpellBook>("SpellBook").transform;
        // The trigger SphereCollider and the Rigidbody let the meteor fall under physics and still
        // raise trigger contacts, because Unity needs a Rigidbody on one side for those. Radius 4
        // and power 20000 go to MeteorExplosion.
        var meteor = Host.Prefab(Go("Meteor")).AddComponent<MeteorExplosion>();
        meteor.explosion = Fx("MeteorExplosion");
        meteor.radius = 4;
        meteor.power = 20000;
        meteor.meteor = Clip("meteor");
        meteor.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        meteor.gameObject.AddComponent<Rigidbody>();
        Add<SceneMeteorstorm>("SceneMeteorstorm", book).meteorstorm = meteor.gameObject;
        Add<SceneBlueMeteorstorm>("SceneBlueMeteorstorm", book).meteorstorm = meteor.gameObject;
        Add<SceneIceMeteorstorm>("SceneIceMeteorstorm", book).meteorstorm = meteor.gameObject;
        Add<SceneBBChanger>("SceneBBChanger", book);
        var thunder = Add<SceneThunderbolt>("SceneThunderbolt", book);
        thunder.thunderbolt = Fx("Thunderbolt");
        thunder.power = 20000;

        var tornado = Host.Prefab(Go("Tornado")).AddComponent<Tornado>();
        // Euler(-90, 0, 0) maps local Z (0, 0, 1) onto world up (0, 1, 0). The collider's 16-unit
        // Z side below therefore stands as a column 16 high.
        tornado.transform.rotation = Quaternion.Euler(-90, 0, 0);
        tornado.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 16);
        tornado.GetComponent<BoxCollider>().isTrigger = true;
        tornado.gameObject.AddComponent<ParticleSystem>();
        foreach (string n in new[] { "Wind_03", "Wind_04", "Force_A", "Force_B", "Smoke_A", "Fragments", "Wind_05", "Wind_02_A", "Wind_02_B" })
            Add<ParticleSystem>(n, tornado.transform);
        tornado.screw = Clip("screw");
        var st = Add<SceneTornado>("SceneTornado", book);
        st.tornado = tornado.gameObject;
        st.power = 2000;

        var geyser = Host.Prefab(Go("Geyser"));
        geyser.AddComponent<Geyser>();
        // Box gives HiddenForce a Rigidbody because its mass 1 is above 0. Making it kinematic
        // keeps it 8 below the geyser's root instead of letting it fall.
        Box("HiddenForce", geyser.transform, new Vector3(0, -8, 0), new Vector3(3, 4, 3), 1).GetComponent<Rigidbody>().isKinematic = true;
        var sg = Add<SceneWaterGeyser>("SceneWaterGeyser", book);
        sg.geyser = geyser;
        sg.power = 10000;
    }

    // The ice bubble's burst: six ice cubes that fall through after 0.5 s, and a middle one.
    static GameObject IceBurst()
    {
        var burst = Host.Prefab(Go("IceBurst"));
        var ice = Add<IceExplosion>("IceExplosion", burst.transform);
        // Builds two rows of three. x = (i % 3 - 1) * 1.5 gives -1.5, 0 or 1.5, and integer
        // division makes z -1.5 for i 0–2 and 1.5 for i 3–5. For example, i = 4 sits at (0, 1,
        // 1.5).
        GameObject Cube(int i) => Box("Cube" + i, ice.transform, new Vector3((i % 3 - 1) * 1.5f, 1, i / 3 * 3 - 1.5f), Vector3.one * 0.4f, 1);
        (ice.Cube1, ice.Cube2, ice.Cube3, ice.Cube4, ice.Cube5, ice.Cube6) = (Cube(0), Cube(1), Cube(2), Cube(3), Cube(4), Cube(5));
        // The middle piece is a plain shape with no collider and no Rigidbody.
        ice.CubeMiddle = Shape("CubeMiddle", ice.transform, Vector3.zero);
        return burst;
    }

    /// <summary>
    /// Called from GameUI. Sets three named glass materials and six glass piece prefabs directly on
    /// the GameManager.
    /// </summary>
    static void Glass(GameManager gm)
    {
        gm.redGlassMat = new Material { name = "RedGlass" };
        gm.yellowGlassMat = new Material { name = "YellowGlass" };
        gm.blueGlassMat = new Material { name = "BlueGlass" };
        gm.cubeGlassObj = Host.Prefab(Go("GlassCube"));
        gm.rectangleGlassObj = Host.Prefab(Go("GlassRectangle"));
        gm.tri111GlassObj = Host.Prefab(Go("GlassTriangle1X1X"));
        gm.tri221GlassObj = Host.Prefab(Go("GlassTriangle2X2X1"));
        gm.tri222GlassObj = Host.Prefab(Go("GlassTriangle2X2X2"));
        gm.barilGlassObj = Host.Prefab(Go("GlassBaril"));
    }
}
