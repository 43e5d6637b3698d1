/*
 * Makes a cube character look scared for three seconds by rotating its two eyebrows. This happens
 * when a BBBody hits it or when another script calls switchSourcilFromRayCast.
 */
using UnityEngine;
using System.Collections;

public class BBCubeScript : MonoBehaviour {
    bool affraid = false;
    int bbBadID = -1;
    void Start () {
        affraid = false;
    }

    void Update () {
    }

    void OnCollisionEnter(Collision collision) {
        // Cubes named CubeBodyIce never react to a hit.
        if (collision.transform.name == "BBBody" && this.transform.name != "CubeBodyIce") {
            if (affraid) {
                return;
            }
            // Show Fear
            StartCoroutine(switchSourcilNow());
        }
    }

    public void switchSourcilFromRayCast() {
        // The affraid check stops a second scare from starting while one is running, so the
        // eyebrows never over-rotate.
        if (affraid) {
            return;
        }
        StartCoroutine(switchSourcilNow());
    }

    IEnumerator switchSourcilNow() {
        switchSourcil();
        yield return new WaitForSeconds(3.0f);
        switchSourcil();
    }

    public void switchSourcil() {
        // Without a BBEyeLeft child the method returns before toggling affraid, so such cubes
        // never enter the scared state.
        if (this.transform.FindChild("BBEyeLeft") == null) {
            return;
        }

        Transform DaSourcil;
        // Show Fear
        if (!affraid) {
            DaSourcil = this.transform.FindChild("BBEyeLeft").FindChild("BBSourcil");
            // The left eyebrow turns +61 degrees and the right -61 degrees about local z; the else
            // branch undoes exactly that.
            DaSourcil.Rotate(new Vector3(0f, 0f, 1f), 61f);

            DaSourcil = this.transform.FindChild("BBEyeRight").FindChild("BBSourcil");
            DaSourcil.Rotate(new Vector3(0f, 0f, 1f), -61f);
        } else {
            // Remove Fear
            DaSourcil = this.transform.FindChild("BBEyeLeft").FindChild("BBSourcil");
            DaSourcil.Rotate(new Vector3(0f, 0f, 1f), -61f);

            DaSourcil = this.transform.FindChild("BBEyeRight").FindChild("BBSourcil");
            DaSourcil.Rotate(new Vector3(0f, 0f, 1f), 61f);
        }
        affraid = !affraid;
    }
}
