/*
 * Editor-only data: Awake removes this component as soon as play starts.
 */
using UnityEngine;

public class BBMonsterParent : MonoBehaviour {
    public GameObject rootGameObject;
    public bool locked = true;
    void Awake()
    {
        if(Application.isPlaying)
            Destroy(this);
    }
}
