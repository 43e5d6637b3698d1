// The game's own level selector camera: a tap on a level cube plays that level (its cutscene first, or its tutorial
// not done yet), unless a UI button took the tap.
using UnityEngine;

public class LevelSelectorCamera2 : MonoBehaviour {
	public SceneLoader sceneLoader;
	bool isTapingOnUI;

	public void tapOnUI() {
		isTapingOnUI = true;
	}

	void Update() {
		if (!Input.GetButtonUp("Fire1")) return;
		if (isTapingOnUI) {
			isTapingOnUI = false;
			return;
		}
		GameObject item = Common.GetClickedItem(GetComponent<Camera>());
		LevelSelectorCube cube = item != null ? item.GetComponentInParent<LevelSelectorCube>() : null;
		if (cube == null) return;
		if (cube.isLocked) {
			Debug.Log("Level " + (cube.level + 1) + " is locked");
		} else if (cube.isLockByVideo) {
			Debug.Log("Level " + (cube.level + 1) + " is locked by video: no video ad here");
			FindObjectOfType<LvSelectUIManager>().UIServ.ShowPageOver("NoVieoAvaible");
		} else {
			LevelsManagerPrefab levels = LevelsManagerPrefab.Instance;
			levels.lvToLoad = cube.level;
			int tuto = levels.LevelList[cube.level].nbTuto, cinematic = levels.LevelList[cube.level].nbCinematic;
			sceneLoader.letsLoadScene(cinematic != 0 ? levels.cinematicName[cinematic]
				: tuto != 0 && !BBPlayerPref.Instance.LevelTutoLocker[tuto] ? "SceneTuto" : "SceneGame");
		}
	}
}
