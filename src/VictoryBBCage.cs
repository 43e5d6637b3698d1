// The game's own victory sounds of a freed cage: one of them at random.
using UnityEngine;

public class VictoryBBCage : MonoBehaviour {
	public RefAudioClip[] sounds;

	public void RandSound() {
		if (BBPlayerPref.Instance.Sound.val) SoundEventManager.I.PlayMulti(sounds[Random.Range(0, sounds.Length)]);
	}
}
