/*
 * Shrinks its object by 0.01 per axis each frame, then destroys it.
 */
using UnityEngine;

public class BBGlassLayer : MonoBehaviour
{	
	void Start ()
	{
	}
	
	void Update ()
	{		
		if (transform.localScale.x > 0)
			transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
		else
			Destroy(gameObject);
	}
}
