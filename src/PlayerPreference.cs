// The game's own int setting, kept in PlayerPrefs under key.
using System;
using UnityEngine;

[Serializable]
public class PlayerPreference {
	public string key;
	public int defaultValue;
	public event Action<int> onchange;

	public int val {
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set {
			if (value == val) return;
			PlayerPrefs.SetInt(key, value);
			if (onchange != null) onchange(value);
		}
	}

	public void addOnChange(Action a) {
		onchange += v => a();
	}
}
