/*
 * SuccessBB destroys the five BB objects and moves the three BBF and three BBV objects to the
 * world origin; nothing in the class runs on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class SuccessFirework : MonoBehaviour
{
	
	public GameObject BB1;
	public GameObject BB2;
	public GameObject BB3;
	public GameObject BB4;
	public GameObject BB5;
	
	public GameObject BBF1;
	public GameObject BBF2;
	public GameObject BBF3;
	
	public GameObject BBV1;
	public GameObject BBV2;
	public GameObject BBV3;
	
	public void SuccessBB()
	{
		Destroy(BB1);
		Destroy(BB2);
		Destroy(BB3);
		Destroy(BB4);
		Destroy(BB5);
		
		// World position is set, so children of these objects move along and keep their local
		// offsets.
		BBF1.transform.position = new Vector3 (0,0,0);
		BBF2.transform.position = new Vector3 (0,0,0);
		BBF3.transform.position = new Vector3 (0,0,0);
		
		
		BBV1.transform.position = new Vector3 (0,0,0);
		BBV2.transform.position = new Vector3 (0,0,0);
		BBV3.transform.position = new Vector3 (0,0,0);
		
		
	}
	
}
