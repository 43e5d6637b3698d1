/*
 * Clears victory on the first three BB cages, then plays the victory sound if sound is enabled.
 */
using UnityEngine;

public class VictorySound : MonoBehaviour
{
	public RefAudioClip youhou;
	public GameObject[] BB;

	public void	ItsVictory()
	{
		BB[0].GetComponent<BBCage>().victory = null;
		BB[1].GetComponent<BBCage>().victory = null;
		BB[2].GetComponent<BBCage>().victory = null;
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(youhou, 0f);
	}
}
