/*
 * Enables or disables the Animator on go according to animActive, re-fetching it on each call and
 * keeping it in anim.
 */
using UnityEngine;

public class ActiveAnimator : MonoBehaviour {

	public Animator anim;

	public GameObject go;

	public void DisableAnimation(bool animActive = false)
	{

		anim = go.GetComponent<Animator>();


		if(animActive==false)
		{
			anim.enabled = false;

		}

		else
		{
			anim.enabled = true;

		}

		go.GetComponent<Animator>().enabled = anim.enabled;
	}
}
