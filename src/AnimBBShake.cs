/*
 * Shakes an object back and forth along world X for a given time. The caller returns at once
 * because the motion runs in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AnimBBShake : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Shake(GameObject BB, float frequency, float minForce, float maxForce, float time) 
	{
		StartCoroutine(shakeAnim(BB, frequency, minForce, maxForce, time));
	}

	private IEnumerator shakeAnim(GameObject BB, float frequency, float minForce, float maxForce, float time)
	{
		float startTime = Time.time;
		
		float currentTime = 0;
		
		// The sign flips every frequency seconds, so each new target lies on the opposite side of
		// the object's current position, at a random distance between minForce and maxForce.
		float coef = -1;
		
		Vector3 target = BB.transform.position + new Vector3(Random.Range(minForce, maxForce) * coef, 0, 0);
		
		// The duration is measured from Time.time at the start, and the loop yields once per
		// frame.
		while (Time.time - startTime < time) {
			
			currentTime += Time.deltaTime;
			
			if (currentTime > frequency) {
				
				coef = -coef;
				
				target = BB.transform.position + new Vector3(Random.Range(minForce, maxForce) * coef, 0, 0);
				
				currentTime = 0;
				
			}
			
			// The Lerp factor is deltaTime/frequency; for example, with frequency 0.1 at 60 fps
			// the object covers about 0.17 of the remaining gap each frame.
			BB.transform.position = Vector3.Lerp(BB.transform.position, target, Time.deltaTime * (1/frequency));
			
			yield return 0;
			
		}
	}

}
