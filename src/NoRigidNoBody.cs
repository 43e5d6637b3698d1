/*
 * Makes the BBBody Rigidbody kinematic for the first seven entries of BB, so BB needs at least
 * seven entries.
 */
using UnityEngine;

public class NoRigidNoBody : MonoBehaviour {

	public GameObject[] BB;

	public void NoRgdBd()
	{
		for(int i=0; i<7; i++)
		{
			BB[i].transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
		}
	}
}
