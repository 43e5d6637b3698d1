/*
 * Freezes the scene's physics while the scene is being built and releases it on request. Only one
 * instance is kept, and later copies destroy themselves. Start makes every Rigidbody kinematic and
 * turns colliders into triggers, except for objects whose root has BBWorld. It then clears
 * transform.hasChanged on cages, monsters, worlds, objects and weathers so any later movement can
 * be detected. YouCanMove undoes the freeze.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SceneBuildingManagerPrefab : MonoBehaviour {
	
	private static SceneBuildingManagerPrefab instance = null;
	
	/// <summary>
	/// Stays null until an instance has run Awake, because this getter does no lookup.
	/// </summary>
	public static SceneBuildingManagerPrefab Instance
	{
		get { return instance; }
	}
	// Use this for initialization
	void Awake() {
		
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			Debug.Log("Destroy");
			return;
		}
		instance = this;
	}
	
	void Start() 
	{
		// The freeze runs before the hasChanged flags are cleared, so the baseline is taken after
		// the physics changes.
		TheyWillDontMove();
		List<GameObject> kinematicObjectsAtBeginning = new List<GameObject>();
		List<GameObject> cages = FindObjectsOfType<BBCage>().ToList().Select(t=>t.gameObject).ToList();
		List<GameObject> monsters = FindObjectsOfType<BBMonster>().ToList().Select(t=>t.gameObject).ToList();
		List<GameObject> worlds = FindObjectsOfType<BBWorld>().ToList().Select(t=>t.gameObject).ToList();
		List<GameObject> objects = FindObjectsOfType<BBObject>().ToList().Select(t=>t.gameObject).ToList();
		List<GameObject> weathers = FindObjectsOfType<BBWeather>().ToList().Select(t=>t.gameObject).ToList();
		
		kinematicObjectsAtBeginning.AddRange(cages);
		kinematicObjectsAtBeginning.AddRange(monsters);
		kinematicObjectsAtBeginning.AddRange(worlds);
		kinematicObjectsAtBeginning.AddRange(objects);
		kinematicObjectsAtBeginning.AddRange(weathers);
		
		for(int i=0; i<kinematicObjectsAtBeginning.Count; i++)
		{
			kinematicObjectsAtBeginning[i].transform.hasChanged = false;
		}
	}
	
	public void TheyWillDontMove()
	{
		List<Rigidbody> rigidbodys = FindObjectsOfType<Rigidbody>().ToList();
		foreach(Rigidbody body in rigidbodys)
		{
			// Anything whose root object has BBWorld stays dynamic.
			if(body.gameObject.transform.root.gameObject.GetComponent<BBWorld>()==null)
			{
				body.isKinematic = true;
			}
		}
		
		List<Collider> colliders = FindObjectsOfType<Collider>().ToList();
		foreach(Collider collider in colliders)
		{
			if(collider.gameObject.transform.root.gameObject.GetComponent<BBWorld>()==null)
			{
				// Unity lets only convex MeshColliders be triggers, so non-convex ones stay solid
				// and every other collider becomes a trigger.
				if(collider.GetComponent<MeshCollider>() != null && !collider.GetComponent<MeshCollider>().convex)
					collider.isTrigger = false;
				else collider.isTrigger = true;
			}
		}
	}
	
	public void YouCanMove()
	{
		List<Rigidbody> rigidbodys = FindObjectsOfType<Rigidbody>().ToList();
		foreach(Rigidbody body in rigidbodys)
		{
			if(body.gameObject.transform.root.gameObject.GetComponent<BBWorld>()==null)
			{
				body.isKinematic = false;
			}
		}
		
		List<Collider> colliders = FindObjectsOfType<Collider>().ToList();
		foreach(Collider collider in colliders)
		{
			// Colliders on objects tagged BubbleBlastInCage keep their current trigger setting.
			if(collider.gameObject.transform.root.gameObject.GetComponent<BBWorld>()==null && collider.gameObject.tag != "BubbleBlastInCage")
			{
				collider.isTrigger = false;
			}
		}
	}
}
