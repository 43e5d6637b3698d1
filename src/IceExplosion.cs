/*
 * Plays out a shattered ice block as soon as it spawns. After half a second the six outer cubes
 * stop colliding, then the pieces and their holders are removed in stages.
 */
using UnityEngine;
using System.Collections;

public class IceExplosion : MonoBehaviour {
    public GameObject Cube1;
    public GameObject Cube2;
    public GameObject Cube3;
    public GameObject Cube4;
    public GameObject Cube5;
    public GameObject Cube6;
    public GameObject CubeMiddle;

    void Start () {
        explode();
    }

    void explode() {
        StartCoroutine(ColliderTrigger());
        Destroy(this.Cube1, 3.0f);
        Destroy(this.Cube2, 3.0f);
        Destroy(this.Cube3, 3.0f);
        Destroy(this.Cube4, 3.0f);
        Destroy(this.Cube5, 3.0f);
        Destroy(this.Cube6, 3.0f);
        // Removal times are 3s for the outer cubes, 5s for the middle cube, 6s for this object and
        // 8s for the parent. The middle cube keeps a solid collider until it is removed.
        Destroy(this.CubeMiddle, 5.0f);
        Destroy(this.gameObject, 6.0f);
        Destroy(transform.parent.gameObject, 8.0f);
    }

    IEnumerator ColliderTrigger() {
        yield return new WaitForSeconds(0.5f);
        this.Cube1.GetComponent<Collider>().isTrigger = true;
        this.Cube2.GetComponent<Collider>().isTrigger = true;
        this.Cube3.GetComponent<Collider>().isTrigger = true;
        this.Cube4.GetComponent<Collider>().isTrigger = true;
        this.Cube5.GetComponent<Collider>().isTrigger = true;
        this.Cube6.GetComponent<Collider>().isTrigger = true;
    }
}
