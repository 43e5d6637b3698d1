// The game's own bool setting, kept in PlayerPrefs under key as 0/1.
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceBool {
	public string key;
	public bool defaultValue;
	public event Action<bool> onchange;

	public bool val {
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		set {
			if (value == val) return;
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			if (onchange != null) onchange(value);
		}
	}
}
