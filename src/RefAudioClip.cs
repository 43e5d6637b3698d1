using System;

// A reference to a sound clip: its name and length in seconds (nothing is heard).
[Serializable]
public class RefAudioClip {
	public string name = "";
	public float length = 1f;
}
