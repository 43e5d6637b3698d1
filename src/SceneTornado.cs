/*
 * Starts a tornado spell: GreatTornado turns monstersToKill into shuffled entries, one per
 * monster's Body child plus misses, and schedules each entry in its own coroutine, 0.3 s apart.
 * When its delay ends, each entry blasts nearby listed rigidbodies with explode and spawns a
 * pooled Tornado, handing it the CubePointer object it measures against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class SceneTornado : MonoBehaviour
{
	public GameObject tornado;
	GameObject tornado2;
    public float radius = 2.5F;
    public float power = 7.4F;

	public List<BBMonster> monstersToKill = new List<BBMonster> ();

    public void GreatTornado()
    {
        // No monsters gives one miss and one monster gives none; with more, the value is negative
        // and the loop below adds nothing.
        int tornadoSuccess = 1 - this.monstersToKill.Count;

		List<Tornadoo> allTornadoo = new List<Tornadoo> ();
		for (int i = 0; i < this.monstersToKill.Count; i++) { allTornadoo.Add(new Tornadoo(this.monstersToKill[i].transform.FindChild("Body").gameObject)); }
		for (int i = 0; i < tornadoSuccess; i++) { allTornadoo.Add (new Tornadoo(null)); }

		// + shuffle list //
		Common.shuffleMe(allTornadoo);

		// Delays run 0.5, 0.8, 1.1 s and so on, in shuffled order.
		for (int i = 0; i < allTornadoo.Count; i++) { PlayTornado(allTornadoo[i], 0.5f + i * 0.3f); }
		StartCoroutine (stopPlay (1.0F + (allTornadoo.Count * 0.3F) + 0.25F));
    }

	IEnumerator stopPlay(float timeToWait)
	{
		yield return new WaitForSeconds (timeToWait);
	}
	
	public void PlayTornado(Tornadoo t, float timeToWait)
	{
		StartCoroutine(PlayTornadoNow(t, timeToWait));
	}
	
	IEnumerator PlayTornadoNow(Tornadoo t, float timeToWait)
	{ 
		yield return new WaitForSeconds (timeToWait);
		
		GameObject cubePointer = GameObject.Find("CubePointer");

		// The integer overload returns -1 or 0, so each axis gets a minus or plus sign with equal
		// odds, and the offset size is 7 to 20.
		float randomX = UnityEngine.Random.Range(-1, 1);
		float randomZ = UnityEngine.Random.Range(-1, 1);
		Vector3 randomPos = new Vector3 (UnityEngine.Random.Range (7.0F, 20.0F) * (randomX < 0 ? -1 : 1), 0.0F, UnityEngine.Random.Range (7.0F, 20.0F) * (randomZ < 0 ? -1 : 1));

		if (t.Monster != null) {
			t.Monster.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
			// A monster entry lands at a random point within ±12.5 on x and z, not at the
			// monster's position.
			Vector3 Pointer = new Vector3(UnityEngine.Random.Range(-12.5F, 12.5F), -1.75F, UnityEngine.Random.Range(-12.5F, 12.5F));

			explode(Pointer, Vector3.zero);
			this.tornado2 = FastPoolManager.GetPool(this.tornado, true).FastInstantiate(Pointer, this.tornado.transform.rotation, null);
		} else {
			Vector3 Pointer = cubePointer.transform.position + randomPos;
			explode(Pointer, Vector3.zero);
			this.tornado2 = FastPoolManager.GetPool(this.tornado, true).FastInstantiate(Pointer, this.tornado.transform.rotation, null);
		}
		
		// tornado2 is shared by all coroutines, but it is read right after it is set with no yield
		// in between, so each spawned tornado receives the pointer.
		this.tornado2.GetComponent<Tornado>().cubepointer = cubePointer;
		
	}


	public class Tornadoo
	{
		private GameObject monster;  public GameObject Monster { get { return monster; } set { monster = value; } }

		/// <summary>
		/// A null argument leaves Monster null, which marks a miss.
		/// </summary>
		public Tornadoo(GameObject _monster) { if (_monster != null) { Monster = _monster; } }
	}
	
	public void explode(Vector3 vector, Vector3 modifier)
	{
        BBCameraShaker.Instance.Shake(BBCameraShaker.ShakeType.Tornado);


		Vector3 center = vector + modifier;
		Collider[] colliders = Physics.OverlapSphere(center, this.radius);
		foreach (Collider collider in colliders)
		{
			if (!collider || !collider.GetComponent<Rigidbody>())
				continue;
			
			if (!GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.name) && !GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.tag))
				continue;
			// Both calls in this class pass a zero modifier, so they push with half power, 3.7 at
			// the default.
			if (modifier == Vector3.zero) collider.GetComponent<Rigidbody>().AddExplosionForce(this.power / 2, center, this.radius, 3.0F);
			else collider.GetComponent<Rigidbody>().AddExplosionForce(this.power, center, this.radius, 3.0F);
			
			if (collider.transform.root.GetComponent<BBMonster>() != null)
			collider.transform.root.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
		}
	}
	
}
