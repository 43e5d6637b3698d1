// The game's own level list and level builder (declared; its behaviour comes later).
using System.Collections.Generic;
using UnityEngine;

public class LevelsManagerPrefab : MonoBehaviour {
	public static LevelsManagerPrefab Instance { get; private set; }

	public int lvToLoad = -1;
	public bool isTuto;
	public List<LevelProfile> LevelList = new List<LevelProfile>();
	public string[] cinematicName = new string[4];

	void Awake() {
		Instance = this;
	}

	public void loadALevel(int index) {
	}

	public void KillMeIfIamFamous(bool b) {
	}
}
