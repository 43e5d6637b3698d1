// The game's own int array setting: element i kept in PlayerPrefs under key + i.
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceArrayInt {
	public string key;
	public int defaultValue;
	Action changed;

	public int this[int i] {
		get { return PlayerPrefs.GetInt(key + i, defaultValue); }
		set {
			if (value == this[i]) return;
			PlayerPrefs.SetInt(key + i, value);
			if (changed != null) changed();
		}
	}

	public void addOnChange(Action a) {
		changed += a;
	}
}
