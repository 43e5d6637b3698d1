// The game's own bool array setting: element i kept in PlayerPrefs under key + i as 0/1.
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayBool {
	public string key;
	public bool defaultValue;

	public bool this[int i] {
		get { return PlayerPrefs.GetInt(key + i, defaultValue ? 1 : 0) != 0; }
		set {
			if (value == this[i]) return;
			PlayerPrefs.SetInt(key + i, value ? 1 : 0);
		}
	}
}
