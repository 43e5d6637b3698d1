/*
 * Keeps a caged character inside its cage until it is freed. The first time SplashMeImFamous is
 * called, it slows the character down.
 */
using UnityEngine;

public class BBGreenInCage : MonoBehaviour {
    public bool IamFree = false;
    bool splashed = false;

	// Update is called once per frame
    public void Update() {
        if (!IamFree) {

            // ON BLOQUE DES POSITIONS MAX POUR LE BUG DES JOUEUR SORTANT DE LEK CAGE
            if (transform.localPosition.x > 5f || transform.localPosition.x < -5f ||
                transform.localPosition.y > 5f || transform.localPosition.y < -5f ||
                transform.localPosition.z > 5f || transform.localPosition.z < -5f) {
                transform.localPosition = Vector3.zero;
            }
        }
    }

    public void SplashMeImFamous() {
        if (!splashed) {
            splashed = true;
            Rigidbody rigid = GetComponent<Rigidbody>();
            Vector3 velocity = rigid.velocity;
            // One-time damping: mass becomes a quarter and velocity a fifth, for example (0,-20,0)
            // becomes (0,-4,0), then gravity is switched on. The root Rigidbody, if there is one,
            // gets the same treatment.
            rigid.mass /= 4f;
            rigid.velocity = velocity / 5f;
            rigid.AddForce(0f, -10f, 0f);
            rigid.useGravity = true;

            rigid = transform.root.GetComponent<Rigidbody>();
            if(rigid)
            {
                velocity = rigid.velocity;
                rigid.mass /= 4f;
                rigid.velocity = velocity / 5f;
                rigid.AddForce(0f, -10f, 0f);
                rigid.useGravity = true;
            }
        }
    }
}
