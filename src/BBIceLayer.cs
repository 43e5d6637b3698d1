/*
 * Grows an ice overlay from zero width up to a target size, then removes only this component and
 * leaves the grown object in place. The parent's name picks the orientation: under "Soltrou" the z
 * axis is set and x and y grow, otherwise y is set and x and z grow.
 */
using UnityEngine;

public class BBIceLayer : MonoBehaviour
{
	public float maxScale = 1.04f;
	public Vector3 specificSize = Vector3.zero;
		
	// Use this for initialization
	void Start ()
	{
		if (gameObject.transform.parent.name == "Roof")
			transform.localPosition = new Vector3(0f, 0f, 0.005f);
		if (specificSize == Vector3.zero)
		{
			transform.localScale = new Vector3(0f, maxScale, 0f);
		}
		else
			transform.localScale = new Vector3(0f, specificSize.y, 0f);
		// Runs after the size choice, so a "Soltrou" parent overrides any specificSize starting
		// scale.
		if (gameObject.transform.parent.name == "Soltrou")
			transform.localScale = new Vector3(0f, 0f, maxScale);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (specificSize == Vector3.zero)
		{
			// Two steps per frame: with maxScale 1.04 that is 0.02 per frame, about 52 frames to
			// finish.
			for (int i = 0; i < 2; i++)
			{
				if (transform.localScale.x < maxScale)
				{
					if (gameObject.transform.parent.name != "Soltrou")
						transform.localScale += new Vector3(0.01f, 0f, 0.01f);
					else
						transform.localScale += new Vector3(0.01f, 0.01f, 0f);
				}
				else
				{
					Destroy(this);
					return;
				}
			}
		}
		else
		{
			if (transform.localScale.x < specificSize.x)
				transform.localScale += new Vector3(specificSize.x / 100, 0f, 0f);
			if (transform.localScale.z < specificSize.z)
				transform.localScale += new Vector3(0f, 0f, specificSize.z / 100);
			if (transform.localScale.x > specificSize.x)
			{
				if (transform.localScale.z > specificSize.z)
				{
					Destroy(this);
				}
			}
		}
	}
}
