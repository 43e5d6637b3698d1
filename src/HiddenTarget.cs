/*
 * Deactivates the assigned target object when TargetNoNow is called.
 */
using UnityEngine;

public class HiddenTarget : MonoBehaviour {

	public GameObject target;

	public void TargetNoNow()
	{
		target.SetActive(false);
	}
}
