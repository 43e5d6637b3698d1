/*
 * Pushes this object's Rigidbody along negative Z when OnColliderEnter runs.
 */
using UnityEngine;

public class BBAddForce : MonoBehaviour {


	public void OnColliderEnter () {

       

       Vector3 forceBB = new Vector3(0, 0, -90);
       GetComponent<Rigidbody>().AddForce(forceBB);


	}




}
