/*
 * Sets useGravity on the first Rigidbody found on or under each object in BB to match active,
 * skipping null entries.
 */
using UnityEngine;

public class ActiveGravity : MonoBehaviour {

	public GameObject[] BB;

	public bool active;
	
	public void GravityOrNot() {

		for(int i=0; i<BB.Length; i++)
		{
			if(BB[i] != null && !active)
			{
				BB[i].GetComponentInChildren<Rigidbody>().useGravity = false;
			}
			else if(BB[i] != null) BB[i].GetComponentInChildren<Rigidbody>().useGravity = true;
		}

	}
}
