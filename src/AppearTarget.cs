/*
 * Activates the assigned target object when TargetNow is called.
 */
using UnityEngine;

public class AppearTarget : MonoBehaviour {

	public GameObject target;

	public void TargetNow()
	{
		target.SetActive(true);
	}
}
