/*
 * Handles one monster part: it reports a fallen body to the GameManager, schedules its own removal
 * after a hit, and damps its motion once on splash.
 */
using UnityEngine;

public class BBMonsterElement : MonoBehaviour {
    bool collided = false;
    bool splashed = false;

    // Update is called once per frame
    public void Update() {
        if (!collided) {
            if (transform.position.y < -250) {
                // Only the part named Body reports, using the root BBMonster's instance ID. A part
                // that has already been hit skips the fall check entirely.
                if (name == "Body" && GameManager.Instance != null) {
                        GameManager.Instance.BBMonsterKilled(transform.root.GetComponent<BBMonster>().GetInstanceID());
                }
                Destroy(gameObject);
            }
        }
    }

    public void CollideMeImFamous() {
        if (!collided) {
            collided = true;
            Destroy(gameObject, 2f);
        }
    }

    public void SplashMeImFamous()
    {
        if (!splashed)
        {
            splashed = true;

            Rigidbody rigid = GetComponent<Rigidbody>();
            Vector3 velocity = rigid.velocity;
            rigid.mass /= 4f;
            rigid.velocity = velocity / 5f;
            rigid.AddForce(0f, -10f, 0f);
            rigid.useGravity = true;
        }
    }
}
