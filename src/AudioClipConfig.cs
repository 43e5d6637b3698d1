// The play settings of one clip, kept by SoundEventManager.
public class AudioClipConfig {
	public RefAudioClip clip;
	public float globalMulVolume = 1f;

	public bool isPlaying {
		get { return SoundEventManager.I.IsPlaying(this); }
	}

	public AudioClipConfig dup() {
		return (AudioClipConfig)MemberwiseClone();
	}
}
