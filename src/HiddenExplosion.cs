/*
 * Deactivates the assigned explosion object when HideBoom is called.
 */
using UnityEngine;

public class HiddenExplosion : MonoBehaviour {

	public GameObject explosion;

	public void HideBoom()
	{
		explosion.SetActive(false);
	}
}
