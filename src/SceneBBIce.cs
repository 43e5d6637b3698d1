/*
 * Turns a trigger hit into a frozen state on whatever it touched, then removes the triggering
 * object. OnTriggerEnter passes the collider to the static FreezeMe, spawns the explosion effect,
 * optionally plays the ice sound and destroys itself, so each instance acts once. FreezeMe checks
 * the collider's root for three component kinds: monster, object and world. For each match it
 * builds an "Ice" overlay holding the hit mesh, the shared blue glass material and a BBIceLayer,
 * and gives the hit collider the shared bounce physics material. Both materials come from
 * GameManager.Instance, so nothing is frozen while it is absent.
 */
using UnityEngine;

public class SceneBBIce : MonoBehaviour
{
    public GameObject explodeFX;
    public RefAudioClip icetransfo;

    private void OnTriggerEnter(Collider other)
    {
        FreezeMe(other);
        if (this.gameObject != null)
        {
            Instantiate(explodeFX, transform.position, transform.rotation);
            // The sound plays only when the player's sound setting is on; the effect and the
            // destruction happen either way.
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(icetransfo);
            }
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Static, so other code can freeze a collider without a trigger. The three root checks are
    /// separate ifs, not else-if, so a root carrying several of these components goes through every
    /// matching branch. A child named "Ice" under the collider marks it as already frozen and
    /// prevents a second layer.
    /// </summary>
    public static void FreezeMe(Collider other)
    {
        if (other.transform.root.GetComponent<BBMonster>() != null)
        {
            // Monster colliders named "Chapeau" are never frozen.
            if (other.transform.FindChild("Ice") == null && other.name != "Chapeau")
            {
                if (GameManager.Instance != null)
                {
                    GameObject iceObj = new GameObject();
                    iceObj.transform.SetParent(other.transform);
                    iceObj.name = "Ice";
                    iceObj.transform.localPosition = Vector3.zero;
                    iceObj.transform.localRotation = Quaternion.identity;
                    iceObj.AddComponent<MeshFilter>();
                    iceObj.AddComponent<MeshRenderer>();
                    iceObj.AddComponent<BBIceLayer>();

                    iceObj.GetComponent<MeshFilter>().mesh = other.GetComponent<MeshFilter>().mesh;
                    iceObj.GetComponent<MeshRenderer>().material = GameManager.Instance.blueGlassMat;

                    // The new physics material makes the frozen part bounce, and waking the
                    // rigidbody makes a sleeping body respond at once.
                    other.GetComponent<Collider>().material = GameManager.Instance.bounceMat;
                    other.GetComponent<Rigidbody>().WakeUp();
                    other.transform.root.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
                }
            }
        }
        if (other.transform.root.GetComponent<BBObject>() != null)
        {
            // Objects freeze only when their root is flagged IceableObj, and a collider named
            // "BBPoids" is skipped. Unlike the monster branch, the rigidbody here is optional and
            // only woken if present.
            if (other.transform.root.GetComponent<BBObject>().IceableObj && other.transform.FindChild("Ice") == null && other.name != "BBPoids")
            {
                if (GameManager.Instance != null)
                {
                    GameObject iceObj = new GameObject();
                    iceObj.transform.SetParent(other.transform);
                    iceObj.name = "Ice";
                    iceObj.transform.localPosition = Vector3.zero;
                    iceObj.transform.localRotation = Quaternion.identity;
                    iceObj.AddComponent<MeshFilter>();
                    iceObj.AddComponent<MeshRenderer>();
                    iceObj.AddComponent<BBIceLayer>();

                    iceObj.GetComponent<MeshFilter>().mesh = other.GetComponent<MeshFilter>().mesh;
                    iceObj.GetComponent<MeshRenderer>().material = GameManager.Instance.blueGlassMat;

                    other.GetComponent<Collider>().material = GameManager.Instance.bounceMat;
                    if (other.GetComponent<Rigidbody>() != null)
                    {
                        other.GetComponent<Rigidbody>().WakeUp();
                    }

                    // A frozen bomb is marked as an ice bomb and its radius is halved; for
                    // example, a radius of 4 becomes 2.
                    if (other.GetComponent<BBBomb>() != null)
                    {
                        other.GetComponent<BBBomb>().isIceBomb = true;
                        other.GetComponent<BBBomb>().radius /= 2;
                    }
                }
            }
        }
        if (other.transform.root.GetComponent<BBWorld>() != null)
        {
            // Only colliders tagged "GameGround" under a world root are frozen.
            if (other.tag == "GameGround" && other.transform.FindChild("Ice") == null)
            {
                if (GameManager.Instance != null)
                {
                    GameObject iceObj = new GameObject("Ice");
                    // In WorldTown, an empty "Ice" container goes under the ground so the
                    // FindChild check still finds it next time. The visible layer is instead a
                    // sibling under the ground's parent that copies its local position and scale
                    // but uses a fixed Y rotation rather than the ground's own.
                    if (other.transform.root.name == "WorldTown")
                    {
                        GameObject container = new GameObject("Ice");
                        container.transform.SetParent(other.transform);
                        iceObj.transform.SetParent(other.transform.parent);
                        iceObj.transform.localPosition = other.transform.localPosition;
                        iceObj.transform.localRotation = Quaternion.Euler(0f, 354.25f, 0f);
                        iceObj.transform.localScale = other.transform.localScale;
                    }
                    else
                    {
                        iceObj.transform.SetParent(other.transform);
                        iceObj.transform.localPosition = Vector3.zero;
                        iceObj.transform.localRotation = Quaternion.identity;
                    }
                    iceObj.AddComponent<MeshFilter>();
                    iceObj.AddComponent<MeshRenderer>();
                    iceObj.AddComponent<BBIceLayer>();

                    iceObj.GetComponent<MeshFilter>().mesh = other.GetComponent<MeshFilter>().mesh;
                    iceObj.GetComponent<MeshRenderer>().material = GameManager.Instance.blueGlassMat;
                    // WorldTown ice gets an explicit size a little wider and taller than the
                    // ground; for example, scale (1, 1, 1) gives (1.2, 1.1, 1). Elsewhere only a
                    // maximum scale of 1.01 is set.
                    if (other.transform.root.name == "WorldTown")
                    {
                        iceObj.GetComponent<BBIceLayer>().specificSize = other.transform.localScale + new Vector3(0.2f, 0.1f, 0f);
                    }
                    else
                    {
                        iceObj.GetComponent<BBIceLayer>().maxScale = 1.01f;
                    }
                        other.GetComponent<Collider>().material = GameManager.Instance.bounceMat;
                }
            }
        }
    }
}
