/*
 * Drives one captive's cage. It watches for the cage falling out of the world and reacts to hits.
 * When ExploseMyPrison runs, it frees the BBGreenInCage child by setting IamFree, which stops that
 * child's position clamp, then breaks the cage into physics pieces and reparents the captive's
 * body under the scene's BBWorld.
 */
using UnityEngine;

public class BBCage : MonoBehaviour {
    public PhysicMaterial bounceMat;
    public GameObject Sparklez;
    public GameObject explosion;

    public RefAudioClip victory;
    bool collided = false;
    bool splashed = false;
    bool liberated = false;

    public bool LockMeAndMyChildrenInEditor = true;
    private bool LockMeAndMyChildrenInEditorPrevious = true;

	// Update is called once per frame
	void Update () {
        // Below y -250 the cage counts as lost: the GameManager gets the child's instance ID and
        // the cage is removed. Without a BBGreenInCage child nothing happens, and the check
        // repeats every frame.
        if (transform.position.y < -250) {
           if (GameManager.Instance != null && GetComponentInChildren<BBGreenInCage>() != null) {
               GameManager.Instance.BBCageKilled(GetComponentInChildren<BBGreenInCage>().GetInstanceID());
               Destroy(gameObject);
           }
        }
	}
    
    public void CollideMeImFamous()
    {
        if (!collided)
        {
            collided = true;
            // The GameObject is removed after 2 seconds, but this component is removed at once, so
            // the fall check in Update stops during that delay.
            Destroy(gameObject, 2f);
            Destroy(this);
        }
    }

    public void SplashMeImFamous()
    {
        if (!splashed)
        {
            splashed = true;
        }
    }

    public void ExploseMyPrison() {
        if (GameObject.Find("Cutscene_SmallIsland") || GameObject.Find("Cutscene_CutsceneWorldGallows") || GameObject.Find("Cutscene_Train2")) {
        }
        else {
            if (BBPlayerPref.Instance.Sound.val) {
                SoundEventManager.I.Play(victory);
            }
        }
        // The random victory sound plays on every call, while the block below runs only on the
        // first call, guarded by liberated.
        GameObject.Find("SoundVictory").GetComponent<VictoryBBCage>().RandSound();
        if (!liberated) {
            GetComponentInChildren<BBGreenInCage>().IamFree = true;

            liberated = true;

            gameObject.tag = "Untagged";

            Instantiate(Sparklez, this.transform.position, Quaternion.identity);

            // Supression colliders des barreaux
            BoxCollider[] listColl = transform.FindChild("CageColiders").GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider Coll in listColl) {          
                Destroy(Coll.gameObject);
            }

            MeshRenderer[] meshrendererBars = GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer meshrend in meshrendererBars) {
                if (meshrend.gameObject.name.Contains("cageBarreau") || meshrend.gameObject.name.Contains("cageHaut")) {
                    meshrend.gameObject.AddComponent<Rigidbody>();
                    // Bar and top pieces get a Rigidbody and a 700-force burst centred 1 unit
                    // below the cage, within radius 2.5; bottom pieces are deleted.
                    meshrend.GetComponent<Rigidbody>().AddExplosionForce(700, this.transform.position + Vector3.down, 2.5f);
                }
                else if (meshrend.gameObject.name.Contains("cageBas")) {
                    Destroy(meshrend.gameObject);
                }
            }
            // Explosion de la cage :x (liberation BLOBZ !?!)
            GameObject ObjectBBInCage = transform.FindChild("BubbleBlastInCage").FindChild("BBBodyInCage").gameObject;
            ObjectBBInCage.transform.rotation = Quaternion.identity;
            // The constraints leave only vertical movement, so the 20000-force push below moves
            // the body up or down without turning it.
            ObjectBBInCage.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            ObjectBBInCage.GetComponent<Collider>().material = bounceMat;

            ObjectBBInCage.GetComponent<Rigidbody>().AddExplosionForce(20000, this.transform.position + Vector3.down, 3);
            // Reparenting under BBWorld takes the freed body out of the cage hierarchy, so
            // removing the cage later does not take the body with it.
            ObjectBBInCage.transform.SetParent(FindObjectOfType<BBWorld>().transform);
        }

    }
}
