/*
 * Breaks a cage open on the first frame after exploseNow is set. It spawns sparkles and a new copy
 * of the caged object, sets that copy's physics so it bounces straight up, blasts the bars and
 * roof away, and hides the cage three seconds later. The explosed flag stops Update from running
 * this again. In cinematic mode the inner placeholder is deactivated instead of destroyed.
 */
using UnityEngine;
using System.Collections;

public class CageExplosion : MonoBehaviour {

	public float radius = 100.0F;

	public float power = 1.0F;
	
	public bool exploseNow = false;

	bool explosed = false;

	public GameObject BubbleBlast;

	public PhysicMaterial BouncyEffect;

	public GameObject Sparkles;

    private bool isCinematicExplosion=false;

    // Use this for initialization
    void Start ()
    {

	}
	
	public void ExploseMeNow() {
        exploseNow = true;

    }

    /// <summary>
    /// Same as ExploseMeNow, except the child BubbleBlastInCage is kept and only deactivated.
    /// </summary>
    public void ExploseMeNowForCinematic()
    {
        isCinematicExplosion = true;
        exploseNow = true;
    }
    // Update is called once per frame
    void Update ()
    {
        if(exploseNow && !explosed)
        {
            Instantiate(Sparkles, transform.position, transform.rotation);
            // The new copy appears at the position of the child BubbleBlastInCage and is tagged
            // with that same name.
            GameObject BB = Instantiate(BubbleBlast, transform.FindChild("BubbleBlastInCage").position, Quaternion.identity);
            BB.tag = "BubbleBlastInCage";
            if (isCinematicExplosion)
                this.transform.FindChild("BubbleBlastInCage").gameObject.SetActive(false);
            else
                Destroy(this.transform.FindChild("BubbleBlastInCage").gameObject);
            // Freezing X and Z position and all rotation leaves the body free to move only
            // vertically.
            BB.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

            BB.transform.FindChild("BBBody").gameObject.GetComponent<Collider>().material = BouncyEffect;
            BB.transform.FindChild("BBBody").gameObject.transform.FindChild("BBPoids").gameObject.GetComponent<Collider>().material = BouncyEffect;

            // Both the body and its BBPoids child get mass 5, and the body gets light drag, before
            // the upward push below.
            BB.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().mass = 5;
            BB.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().drag = 0.15f;
            BB.transform.FindChild("BBBody").gameObject.transform.FindChild("BBPoids").gameObject.GetComponent<Rigidbody>().mass = 5;
           
            // Set inside the block so that later frames skip it.
            explosed = true;
            Vector3 explosionPos = BB.transform.position;
            foreach (Transform child in transform)
            {
                if (child.tag == "CageCollider")
                {
                    Destroy(child.gameObject);
                }
            }
            foreach (Transform child in transform)
            {
                if (child.name == "CageBarreau" || child.name == "CageHaut")
                {
                    // Each bar and the roof get a new Rigidbody with gravity and mass 3, then an
                    // explosion force of 1000 from the copy's position within radius, with an
                    // upward modifier of 1.
                    child.gameObject.AddComponent<Rigidbody>();
                    child.gameObject.GetComponent<Rigidbody>().useGravity = true;
                    child.gameObject.GetComponent<Rigidbody>().mass = 3;
                    child.GetComponent<Rigidbody>().AddExplosionForce(1000, explosionPos, radius, 1);
                }
                else if (child.name == "CageBas")
                {
                    child.gameObject.SetActive(false);
                }
            }
            // A push of 6000 along world up launches the freed body.
            BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().AddForce(Vector3.up*6000);
            // The cage is deactivated three seconds later, and its children, including the flying
            // bars, go inactive with it.
            StartCoroutine(delayedActiveFalse(gameObject));

        }
	}
    private IEnumerator delayedActiveFalse(GameObject go)
    {
        yield return new WaitForSeconds(3);
        go.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {

    }


}
