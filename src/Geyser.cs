/*
 * Moves the "HiddenForce" child up its local y at 67.5 units per second.
 */
using UnityEngine;

public class Geyser : MonoBehaviour
{
	void	Update ()
	{
		transform.FindChild("HiddenForce").Translate(0f, 100 * Time.deltaTime * 0.675f, 0f);
	}
}
