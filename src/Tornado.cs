/*
 * Moving tornado spawned by SceneTornado, which must set cubepointer before Start's fallback
 * branch and the first vanish check use it. Start sizes the trigger box from SceneTornado's
 * radius, picks a heading and starts the looping sound. Update moves it along that heading, and
 * OnTriggerEnter pushes rigidbodies on layers 10, 11 and 13. After the first five seconds,
 * VanishingTornado rechecks every second. Once the tornado is over 20 units from cubepointer, it
 * stops its particles and destroys it five seconds later.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class Tornado : MonoBehaviour
{
	public GameObject cubepointer;
	public RefAudioClip screw;

	private Vector3 pos;
	bool collided;
	private Vector3 targetMonsterPos;
	Space space;
	
	private IEnumerator VanishingTornado(GameObject gameObject, float timing)
	{
		yield return new WaitForSeconds(timing);
		
		if (Vector3.Distance (this.cubepointer.transform.position, this.transform.position) > 20) {

			this.transform.GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Wind_03").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Wind_04").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Force_A").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Force_B").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Smoke_A").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Fragments").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Wind_05").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Wind_02_A").GetComponent<ParticleSystem> ().enableEmission = false;
			this.transform.FindChild ("Wind_02_B").GetComponent<ParticleSystem> ().enableEmission = false;

			Tornado[] tornados = FindObjectsOfType<Tornado>();
			// The shared loop is stopped only when every other Tornado is also beyond 20 units.
			if (Array.TrueForAll(tornados, t => t == this || Vector3.Distance(t.cubepointer.transform.position, t.transform.position) > 20)) { SoundEventManager.I.StopLoop(screw, 0.8f); }
	
			Destroy (this.gameObject, 5.0F);
			
		} else {
			StartCoroutine(VanishingTornado(gameObject, 1.0F));
		}
	}
	
	void Start()
	{	
		float radius = SpellBook.Instance.GetComponentInChildren<SceneTornado>().radius;
		// At the default radius of 2.5, the box becomes 2.5 by 2.5 and keeps its z size.
		GetComponent<BoxCollider> ().size = new Vector3 (radius, radius, GetComponent<BoxCollider> ().size.z);

		BBMonster[] allMonsters = UnityEngine.Object.FindObjectsOfType<BBMonster>();
		int randomId = 0;
		if (allMonsters.Length > 0) { 
			randomId = UnityEngine.Random.Range(0, allMonsters.Length); // choisi une cible aléatoirement entre tous les bbmonsters
			this.targetMonsterPos = allMonsters[randomId].transform.position;
			// Heads toward a random monster with length 5 before y is zeroed, so a height gap
			// shortens the horizontal step; Update then moves at 10 units/s at most.
			this.pos = (targetMonsterPos - this.transform.position).normalized*5; // +force x
			this.pos.y = 0;
			this.space = Space.World;
		} else {
			// With no monsters, the quadrant relative to cubepointer picks the diagonal signs;
			// integer Range(2, 5) gives 2 to 4, and ties fall into the first matching branch.
			if (this.transform.position.x <= this.cubepointer.transform.position.x && this.transform.position.z <= this.cubepointer.transform.position.z)
				this.pos = new Vector3(UnityEngine.Random.Range(2, 5), -1*UnityEngine.Random.Range(2, 5), 0);
			else if (this.transform.position.x <= this.cubepointer.transform.position.x && this.transform.position.z >= this.cubepointer.transform.position.z)
				this.pos = new Vector3(UnityEngine.Random.Range(2, 5), UnityEngine.Random.Range(2, 5), 0);
			else if (this.transform.position.x >= this.cubepointer.transform.position.x && this.transform.position.z >= this.cubepointer.transform.position.z)
				this.pos = new Vector3(-1*UnityEngine.Random.Range(2, 5), UnityEngine.Random.Range(2, 5), 0);
			else if (this.transform.position.x >= this.cubepointer.transform.position.x && this.transform.position.z <= this.cubepointer.transform.position.z)
				this.pos = new Vector3(-1*UnityEngine.Random.Range(2, 5), -1*UnityEngine.Random.Range(2, 5), 0);
			// Self space makes the fallback heading follow the tornado's own rotation, along its
			// local x and y axes.
			this.space = Space.Self;
		}
		if (BBPlayerPref.Instance.Sound.val) { SoundEventManager.I.PlayLoop(screw); }

		StartCoroutine(VanishingTornado(this.gameObject, 5.0F));

	}
	
	void Update()
	{
		transform.Translate(this.pos*Time.deltaTime*2, this.space);
	}
	
	void OnTriggerEnter(Collider other)
	{
		int playerLayer = 10;
		int bbLayer = 11;
		int dynamicLayer = 13;
		float power = SpellBook.Instance.GetComponentInChildren<SceneTornado>().power;

		if (other.GetComponent<Rigidbody>() != null) {
			if (other.gameObject.layer == playerLayer || other.gameObject.layer == bbLayer || other.gameObject.layer == dynamicLayer)  {
				if (other.gameObject.layer == playerLayer) power = SpellBook.Instance.GetComponentInChildren<SceneTornado> ().power / 2;
				Vector3 delta = this.transform.position - other.transform.position;
				// delta points from the other body to the tornado, so -delta pushes away: a body 2
				// units along +x gets a force of 14.8 along +x at power 7.4, and half that on the
				// player layer.
				other.GetComponent<Rigidbody> ().AddForce (-delta * power);
			}
		}
	}
}
