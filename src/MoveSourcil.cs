/*
 * Forwards the call to the BBMonster component on the assigned monster object.
 */
using UnityEngine;

public class MoveSourcil : MonoBehaviour {

	public GameObject monster;

	public void SourcilMove()
	{
		monster.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
	}
}
