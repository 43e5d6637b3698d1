/*
 * Runs one monster. It picks the hat material at Start, plays a hit sound and spawns an explosion
 * when shot, and shows fear by flipping its eyebrows for three seconds. It destroys itself once
 * both its body and hat are gone; those parts are removed elsewhere, and Update reacts to their
 * absence.
 */
using UnityEngine;
using System.Collections;

public class BBMonster : MonoBehaviour {

    public bool LockMeAndMyChildrenInEditor = true;
    private bool LockMeAndMyChildrenInEditorPrevious = true;
    public GameObject explosion;

    public GameObject body;
    public GameObject hat;
    public GameObject sourcil01;
    public GameObject sourcil02;

    public RefAudioClip icepunch;
    public RefAudioClip glassbreak;
    public RefAudioClip punch;

    public enum enumHatType { None, Black, White }

    private bool affraid = false;
    public bool isTutoTarget;
    public enumHatType hatType;
    public Material[] hatMatLst;

	// Use this for initialization
	void Start () {
        HandleHat();
	}

    void Update() {
        // Destroyed objects compare equal to null in Unity, so this fires once both referenced
        // parts have been destroyed or were never assigned.
        if (hat == null && body == null) {
            Destroy(this.gameObject);
        }
    }

    public void ShootMeImFamous(Vector3 position) {
        // The checks run in this order and the first match picks the sound: an Ice child under
        // Body gives icepunch, a FractureNix on Body or a RectangleIce child gives glassbreak, and
        // anything else gives punch. The explosion spawns whether or not sound is on.
        if (gameObject.transform.FindChild("Body") && gameObject.transform.FindChild("Body").FindChild("Ice")) {
            if (BBPlayerPref.Instance.Sound.val) {
                SoundEventManager.I.PlayMulti(icepunch);
            }
        } else if (gameObject.transform.FindChild("Body") && gameObject.transform.FindChild("Body").GetComponent<FractureNix>()) {
            if (BBPlayerPref.Instance.Sound.val) {
                SoundEventManager.I.PlayMulti(glassbreak);
            }
        } else if (gameObject.transform.Find("RectangleIce")) {
            if (BBPlayerPref.Instance.Sound.val) {
                SoundEventManager.I.PlayMulti(glassbreak);
            }
        } else {
            if (BBPlayerPref.Instance.Sound.val) {
                SoundEventManager.I.PlayMulti(punch);
            }
        }
        Instantiate(explosion, position, 
            transform.rotation);
    }

    public void SwitchSourcilFromRayCast()
    {
        if (affraid)
        {
            return;
        }
        StartCoroutine(switchSourcilNow());
    }

    IEnumerator switchSourcilNow()
    {
        switchSourcil();
        yield return new WaitForSeconds(3.0f);
        switchSourcil();
    }

     public void switchSourcil()
     {
        // Show Fear
        if (!affraid)
        {
            if (sourcil01 != null)
            {
                // Rotating by 180 and then back by -180 leaves the eyebrows exactly as they
                // started once the three-second coroutine ends.
                sourcil01.transform.Rotate(new Vector3(0f, 0f, 1f), 180);
            }
            if (sourcil02 != null)
            {
                sourcil02.transform.Rotate(new Vector3(0f, 0f, 1f), -180);
            }
        }
        // Remove Fear
        else
        {
            if (sourcil01 != null)
            {
                sourcil01.transform.Rotate(new Vector3(0f, 0f, 1f), -180);
            }
            if (sourcil02 != null)
            {
                sourcil02.transform.Rotate(new Vector3(0f, 0f, 1f), 180);
            }
        }
        affraid = !affraid;
    }

    /// <summary>
    /// Affecte la texture du chapeau selon le type de monstre.
    /// </summary>
    public void HandleHat()
    {
        if (hat != null)
        {
            switch (hatType)
            {
                case enumHatType.None:
                    hat.SetActive(false);
                    break;
                case enumHatType.Black:
                    hat.SetActive(true);
                    // The index is the enum value minus one, so Black (1) uses hatMatLst[0] and
                    // White (2) uses hatMatLst[1]. The list needs at least two entries for White,
                    // and None only hides the hat.
                    hat.GetComponent<MeshRenderer>().material = hatMatLst[(int)hatType - 1];
                    break;
                case enumHatType.White:
                    hat.SetActive(true);
                    hat.GetComponent<MeshRenderer>().material = hatMatLst[(int)hatType - 1];
                    break;
            }
        }
    }

}
