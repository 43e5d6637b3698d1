/*
 * Destroys the assigned object at once with DestroyImmediate, but only if it is still set.
 */
using UnityEngine;

public class DestroyBBAfterShock : MonoBehaviour {

	public GameObject BB;

	public void DestroyBB()
	{
		if(BB != null)
		{
			DestroyImmediate(BB);
		}
	}
}
