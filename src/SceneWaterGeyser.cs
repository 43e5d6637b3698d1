/*
 * Starts a geyser spell of six shuffled entries: GreatGeyser picks distinct live BBMonsters, fills
 * the rest with misses and schedules each entry 0.3 s apart. When its delay ends, a monster entry
 * breaks that monster and blasts near it, while a miss blasts a random spot near CubePointer; both
 * spawn a pooled geyser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;


public class SceneWaterGeyser : MonoBehaviour
{
	public GameObject geyser;
    private bool explosed = false;
    public float radius = 2.5F;
    public float power = 7.4F;

	public List<BBMonster> monstersToKill = new List<BBMonster> ();
	
	public void GreatGeyser()
	{
		int randomPosArr = 0;
		monstersToKill.Clear ();
		List<BBMonster> bbMonsterAlive = UnityEngine.Object.FindObjectsOfType<BBMonster> ().ToList();

		// If any monster exists, one is always chosen; removing picks from the candidate list
		// keeps every choice distinct.
		if (bbMonsterAlive.Count > 0)
		{
			randomPosArr = UnityEngine.Random.Range(0, bbMonsterAlive.Count);
			monstersToKill.Add (bbMonsterAlive [randomPosArr]);
			bbMonsterAlive.RemoveAt (randomPosArr);
		}

		for (int i=0; i<(6-1); i++) {
			int randomNum = UnityEngine.Random.Range(0, 10);
			// Range(0, 10) gives 0 to 9, so each of the five rolls adds a monster with 2-in-10
			// odds while candidates remain.
			if (randomNum <= 1 && bbMonsterAlive.Count>0)
			{
				randomPosArr = UnityEngine.Random.Range(0, bbMonsterAlive.Count);
				monstersToKill.Add (bbMonsterAlive [randomPosArr]);
				bbMonsterAlive.RemoveAt (randomPosArr);
			}
		}

		// Two monsters chosen give four misses, six entries in all.
		int geyserSuccess = 6 - this.monstersToKill.Count;

		List<Geyser> allGeyser = new List<Geyser> ();
		for (int i = 0; i < this.monstersToKill.Count; i++) { 
			// A monster without a Body child is dropped with no replacement miss, so the list can
			// hold fewer than six entries.
			if (monstersToKill [i].transform.FindChild ("Body") != null) {
				allGeyser.Add (new Geyser (this.monstersToKill [i].transform.FindChild ("Body").gameObject));
			}
		}
		for (int i = 0; i < geyserSuccess; i++) { allGeyser.Add (new Geyser (null)); }

		// + shuffle list //
		Common.shuffleMe(allGeyser);

		// Six entries fire at 1.0, 1.3 and so on up to 2.5 s.
		for (int i = 0; i < allGeyser.Count; i++) { PlayGeyser(allGeyser[i], 1.0F + i * 0.3F); }
		StartCoroutine (stopPlay (1.0F + (allGeyser.Count * 0.3F) + 0.5F));
	}

	IEnumerator stopPlay(float timeToWait)
	{
		yield return new WaitForSeconds (timeToWait);
	}
	
	public void PlayGeyser(Geyser tidal, float timeToWait)
	{
		StartCoroutine(PlayGeyserNow(tidal, timeToWait));
	}
	
	IEnumerator PlayGeyserNow(Geyser tidal, float timeToWait)
	{ 
		yield return new WaitForSeconds (timeToWait);

		if (tidal.Monster != null) {
			// Monster is the Body child, so the BBMonster component is read from its parent.
			tidal.Monster.transform.parent.GetComponent<BBMonster>().SwitchSourcilFromRayCast();

			if (tidal.Monster.GetComponent<FractureNix>() != null)
			tidal.Monster.GetComponent<FractureNix>().breakMe();

			// This offset is the modifier, so the blast centre is shifted away from the monster
			// and explode uses full power, 7.4 at the default.
			Vector3 randomPos = new Vector3(UnityEngine.Random.Range(-8.8F, 8.63F), -1.75F, UnityEngine.Random.Range(-16.57F, 0.67F));
			explode(tidal.Monster.transform.position, randomPos);
			// The geyser stands at the monster's x and z but at CubePointer's height.
			FastPoolManager.GetPool(this.geyser, true).FastInstantiate(new Vector3(tidal.Monster.transform.position.x, GameObject.Find("CubePointer").transform.position.y, tidal.Monster.transform.position.z), this.geyser.transform.rotation, null);
			
		} else {
			// With the integer overload, each offset is -7 to 6.
			Vector3 Pointer = GameObject.Find("CubePointer").transform.position + new Vector3(UnityEngine.Random.Range(-7, 7), 0, UnityEngine.Random.Range(-7, 7));
			explode(Pointer, Vector3.zero);
			FastPoolManager.GetPool(this.geyser, true).FastInstantiate(Pointer, this.geyser.transform.rotation, null);
			
			
		}

	}

	
	public class Geyser
	{
		private GameObject monster;  public GameObject Monster { get { return monster; } set { monster = value; } }

		public Geyser(GameObject _monster) { if (_monster != null) { Monster = _monster; } }
	}

	public void explode(Vector3 vector, Vector3 modifier)
	{
		BBCameraShaker.Instance.Shake(BBCameraShaker.ShakeType.Geyser);
		
		Vector3 center = vector + modifier;
		Collider[] colliders = Physics.OverlapSphere(center, this.radius);
		foreach (Collider collider in colliders)
		{
			if (!collider || !collider.GetComponent<Rigidbody>())
				continue;
			
			if (!GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.name) && !GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.tag))
				continue;
			if (modifier == Vector3.zero) collider.GetComponent<Rigidbody>().AddExplosionForce(this.power / 2, center, this.radius, 3.0F);
			else collider.GetComponent<Rigidbody>().AddExplosionForce(this.power, center, this.radius, 3.0F);
		}
		if (!explosed) {
			explosed = true;
		}
	}
}
