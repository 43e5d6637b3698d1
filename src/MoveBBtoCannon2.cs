/*
 * Places the BBBody child at a second fixed world point and holds it there by clearing its
 * material, turning off gravity and making it kinematic.
 */
using UnityEngine;

public class MoveBBtoCannon2 : MonoBehaviour {

	public GameObject BB;

	public void MoveBB()
	{
		BB.transform.FindChild("BBBody").position = new Vector3(-1.2f, 8.5f, 81.99f);
		BB.transform.FindChild("BBBody").GetComponent<MeshCollider>().material = null;
		BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().useGravity = false;
		BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
	}
}
