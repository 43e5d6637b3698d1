using UnityEngine;

// The UI click and back sounds (on the "SoundClick" object).
public class StartClick : MonoBehaviour {
	public RefAudioClip click = new RefAudioClip();
	public RefAudioClip back = new RefAudioClip();

	public void isClick() {
		if (BBPlayerPref.Instance.Sound.val) SoundEventManager.I.PlayMulti(click);
	}

	public void isBack() {
		if (BBPlayerPref.Instance.Sound.val) SoundEventManager.I.PlayMulti(back);
	}
}
