/*
 * Activates the assigned explosion object when PopBoom is called.
 */
using UnityEngine;

public class AppearExplosion : MonoBehaviour {

	public GameObject explosion;

	public void PopBoom()
	{
		explosion.SetActive(true);
	}
}
