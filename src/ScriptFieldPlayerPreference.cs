// The game's own reference to a PlayerPreference field (LeaderboardPlayerPref).
using System;

[Serializable]
public class ScriptFieldPlayerPreference {
	public PlayerPreference f;
}
