/*
 * Places the BBBody child at a fixed world point and holds it there by clearing its physics
 * material, turning off gravity and making it kinematic.
 */
using UnityEngine;

public class MoveBBtoCannon : MonoBehaviour {

	public GameObject BB;

	public void MoveBB()
	{
		BB.transform.FindChild("BBBody").position = new Vector3(-44.487f, 58.274f, -106.932f);
		BB.transform.FindChild("BBBody").GetComponent<MeshCollider>().material = null;
		BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().useGravity = false;
		BB.transform.FindChild("BBBody").GetComponent<Rigidbody>().isKinematic = true;
	}
}
