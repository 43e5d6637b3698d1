// The game's own date setting (declared only; nothing reads it).
using System;

[Serializable]
public class PlayerPreferenceDateTime {
	public string key;
}
