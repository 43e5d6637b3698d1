/*
 * Drives a fired projectile: it plays impact sounds, damages monsters on hard hits, turns gravity
 * on after its first bounce and schedules its own removal. Start gives the parent object a 15 s
 * lifetime, and each collision that gets through queues the parent's destruction after 4 s.
 * StopCollideNow removes the collider and makes later collision events return at once.
 * SplashMeImFamous slows the projectile and drops it, only once.
 */
using UnityEngine;

public class BBScriptFire : MonoBehaviour
{
    public bool displayLog;
    public bool gravity;
    private bool cannotCollidAnymore;
    private bool splashed;
    public RefAudioClip choc;
    public RefAudioClip cagechoc;

    // Use this for initialization
    void Start()
    {
        Destroy(gameObject.transform.parent.gameObject, 15f);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (cannotCollidAnymore)
            return;

        // Both sounds play only while the player's sound preference is on.
        if (collision.transform.tag == "BubbleBlastInCage" && BBPlayerPref.Instance.Sound.val)
        {
            SoundEventManager.I.PlayMulti(cagechoc);
        }
        if (collision.transform.tag == "BBObj" || collision.transform.GetComponent<BBObject>())
        {
            if (BBPlayerPref.Instance.Sound.val)
            {
                SoundEventManager.I.PlayMulti(choc);
            }
        }

        float ramageImpactValue = collision.relativeVelocity.magnitude;
        // Only impacts with a relative speed above 8 units/s hurt monsters, and parts named BBBody
        // or BBBodyBomb are passed over. Body and hat parts need a BBMonster on their parent.
        if (ramageImpactValue > 8)
        {
            if (collision.transform.name == "BBBody" || collision.transform.name == "BBBodyBomb")
            {
            }
            else if (collision.transform.tag == "BBEnemyBody")
            {
                collision.transform.parent.GetComponent<BBMonster>().ShootMeImFamous(collision.contacts[0].point);
                collision.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
            }
            else if (collision.transform.tag == "BBEnemyHat")
            {
                collision.transform.parent.GetComponent<BBMonster>().ShootMeImFamous(collision.contacts[0].point);
                collision.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
            }
        }
        Destroy(gameObject.transform.parent.gameObject, 4f);
        // Hitting RoofOfTheWorld removes this object at once. Otherwise only the first such
        // collision turns gravity on, and later ones change nothing here.
        if (collision.gameObject.name == "RoofOfTheWorld")
        {
            Destroy(this.gameObject);
        }
        else if (!gravity)
        {
            gravity = true;
            GetComponent<Rigidbody>().useGravity = true;
        }
        else return;
    }

    private void StopCollideNow()
    {
        cannotCollidAnymore = true;
        Destroy(GetComponent<Collider>());
    }

    public void SplashMeImFamous()
    {
        if (!splashed)
        {
            splashed = true;
            var rb = GetComponent<Rigidbody>();
            var previous = rb.velocity;
            // Example: mass 3 and velocity (6,0,0) become mass 2 and velocity (4,0,0), and then a
            // small downward force is added.
            rb.mass /= 1.5f;
            rb.velocity = previous / 1.5f;
            rb.AddForce(0, -5, 0);
            rb.useGravity = true;
        }
    }
}
