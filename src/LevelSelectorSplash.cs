/*
 * Spawns a splash object where anything enters this trigger, parents it under the scene's Content
 * object found in Start, and plays the plouf clip when sound is on.
 */
using UnityEngine;

public class LevelSelectorSplash : MonoBehaviour
{
    public GameObject splash;
    public Transform content;
    public RefAudioClip plouf;
    private void OnTriggerEnter(Collider collision)
    {
        var o = GameObject.Instantiate(splash);
        o.transform.position = collision.transform.position;
        o.transform.SetParent(content);

        if (BBPlayerPref.Instance.Sound.val)
            SoundEventManager.I.PlayMulti(plouf);
    }

    void Start()
    {
        content = GameObject.Find("Content").transform;
    }
}
