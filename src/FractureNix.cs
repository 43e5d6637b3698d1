/*
 * Breaks a breakable monster part on a hard enough impact, or when breakMe is called. It hides the
 * part, spawns a shattered replacement, and turns its colliders into triggers. It then reports the
 * kill to the GameManager after one second and removes the parent after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class FractureNix : MonoBehaviour
{
	public GameObject instantiateOnBreak;

	private bool breaked = false;
    public bool isRectangle;
	
	// Use this for initialization
	void Start ()
	{
        breaked = false;
    }

    public void OnCollisionEnter(Collision collision) {
        if (breaked == false) {
            // Impact is relative speed times UsedMass. A speed of 10 between masses 20 and 50
            // gives 10 × 20 = 200, which is above 187.5, so the part breaks.
            if ((collision.relativeVelocity * UsedMass(collision)).magnitude > 187.5f) {
                breakMe();
            }
        }
    }

    public void breakMe()
	{
		if (breaked == true) {
            return;
        }
		if (instantiateOnBreak != null) {
            // Without an instantiateOnBreak prefab nothing happens, and clearing the prefab below
            // also makes a second break impossible.
            breaked = true;
			GetComponent<MeshRenderer>().enabled = false;
			foreach(MeshRenderer childs in  transform.GetComponentsInChildren<MeshRenderer>()){
				childs.enabled = false;
			}
			Quaternion newRotation = new Quaternion();
            switch (Random.Range(0, 2))
            {
                case 0:
                    newRotation = Quaternion.Euler(-90, 0, 0);
                    break;
                case 1:
                    newRotation = Quaternion.Euler(90, 0, 0);
                    break;
                default:
                    newRotation = Quaternion.Euler(90, 0, 0);
                    break;
            }

            GameObject newGameObject = Instantiate(instantiateOnBreak, transform.position + new Vector3(0, 0.5f, 0), transform.rotation * newRotation);
			// The copy's scale is the parent's scale plus the prefab's offset from one: a parent
			// of (2,2,2) and a prefab of (1,1,1) give (2,2,2). Rectangles then double y.
			newGameObject.transform.localScale = transform.parent.localScale + (newGameObject.transform.localScale - Vector3.one);
            if (isRectangle)
            {
                newGameObject.transform.localScale = new Vector3(newGameObject.transform.localScale.x, newGameObject.transform.localScale.y * 2, newGameObject.transform.localScale.z);
            }
			instantiateOnBreak = null;
			GlobalVariable.playSound(GlobalVariable.enumSounds.bottlebreakSound);

			foreach(Collider oneChildCollider in GetComponentsInChildren<Collider>()){
				oneChildCollider.isTrigger = true;
			}
			if (GameManager.Instance != null) {
				StartCoroutine(CallMonsterKilled());
			}
			// The one-second kill report fires before this 1.5-second removal, and it needs a
			// BBMonster on the root.
			Destroy(gameObject.transform.parent.gameObject, 1.5f);
		}
	}

	IEnumerator CallMonsterKilled(){
		yield return new WaitForSeconds(1f);
		GameManager.Instance.BBMonsterKilled(transform.root.GetComponent<BBMonster>().GetInstanceID());
	}
		
	private float UsedMass(Collision collision)
	{
		// Uses the smaller mass when both sides have a Rigidbody, otherwise whichever one exists,
		// otherwise 1.
		if(collision.rigidbody)
		{
			if(GetComponent<Rigidbody>())
			{
				if(collision.rigidbody.mass < GetComponent<Rigidbody>().mass)
				{
					return collision.rigidbody.mass;
				}
				else
				{
					return GetComponent<Rigidbody>().mass;
				}
			}
			else
			{
				return collision.rigidbody.mass;
			}
		}

		if(GetComponent<Rigidbody>())
		{
			return GetComponent<Rigidbody>().mass;
		}

		return 1.0f;
	}
		
		
}
