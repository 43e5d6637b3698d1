/*
 * On every collision, spawns a copy of the shock prefab at the other body's position, plays the
 * punch clip and adds one to a single BBAchievments counter chosen by the name of this object's
 * parent.
 */
using UnityEngine;

/// <summary>
/// Compte le nombre d'item detruit dans une partie
/// </summary>
public class AchievsCollisions : MonoBehaviour
{

	public GameObject                                           shock;
	public RefAudioClip                                         punch;

	void OnCollisionEnter(Collision collision)
	{
		GameObject shockClone   = Instantiate(shock);
		shockClone.transform.position = collision.transform.position;
		SoundEventManager.I.PlayMulti(punch, 0f);

		// Checks stop at the first match, so a parent whose name holds both Body and House counts
		// only as chimney, and a name matching none counts nothing.
		if (gameObject.transform.parent.name.Contains("Body")) {
			BBAchievments.Instance.chimney.val++;
		} else if (gameObject.transform.parent.name.Contains("Totem")) {
			BBAchievments.Instance.totem.val++;
		} else if (gameObject.transform.parent.name.Contains("WoodLog")) {
			BBAchievments.Instance.mast.val++;
		} else if (gameObject.transform.parent.name.Contains("Loco")) {
			BBAchievments.Instance.train.val++;
		} else if (gameObject.transform.parent.name.Contains("Cactus")) {
			BBAchievments.Instance.cactus.val++;
		} else if (gameObject.transform.parent.name.Contains("House")) {
			BBAchievments.Instance.house.val++;
		}


	}
}
