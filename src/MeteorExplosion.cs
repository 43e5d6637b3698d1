/*
 * On its first trigger contact the meteor spawns an explosion, freezes, shakes the camera and
 * pushes nearby listed rigidbodies outward; its launch sound plays in Start.
 */
using UnityEngine;

public class MeteorExplosion : MonoBehaviour
{
	public GameObject 	explosion;
	public float		radius;
	public float		power;
	public RefAudioClip	meteor;
	
	bool				exploded = false;

	/// <summary>
	/// exploded stops a second trigger in the 0.5 s before destruction from exploding again.
	/// </summary>
	void	OnTriggerEnter()
	{
		if (!exploded)
		{
			GameObject exp = Instantiate(explosion);
			exp.transform.position = transform.position + new Vector3(0f, 1f, 0f);
			GetComponent<Rigidbody>().isKinematic = true;
			
			BBCameraShaker.Instance.Shake(BBCameraShaker.ShakeType.Meteor);
			Vector3 position = transform.position;
			Collider[] colliders = Physics.OverlapSphere(position, radius);    
			foreach(Collider coll in colliders)    
			{ 
				if(coll &&  coll.GetComponent<Rigidbody>() != null)
				{
					// Only bodies whose name or tag appears in the shared explosion list are
					// pushed, with an upward modifier of 3.
					if (GlobalVariable.Instance.BBBombExplosionItemList.Contains (coll.name) || 
					    GlobalVariable.Instance.BBBombExplosionItemList.Contains (coll.tag))
					{
						coll.GetComponent<Rigidbody>().AddExplosionForce(power, position, radius, 3.0F);    
					}
				}
			}
			exploded = true;
			Destroy(gameObject, 0.5f);
		}
	}

	void Start()
	{
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(meteor, 1f);
	}
}
