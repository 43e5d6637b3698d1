// The game's own int setting, kept in PlayerPrefs under key.
using System;
using UnityEngine;

[Serializable]
public class PlayerPreference {
	public string key;
	public int defaultValue;
	public event Action<int> onchange;
	Action changed;

	public int val {
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set {
			if (value == val) return;
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
			if (onchange != null) onchange(value);
			if (changed != null) changed();
		}
	}

	public void addOnChange(Action a) {
		changed += a;
	}
}
