// The game's own level button of the level selector map: one level, its stars, its locks.
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectorCube : MonoBehaviour {
	public int level;
	public GameObject[] stars;
	public Image videoImage;
	public bool isLockByVideo;
	public bool isLocked;

	public void SetLevel(int lv) {
		level = lv;
		for (int i = 0; i < stars.Length; i++) stars[i].SetActive(i < BBPlayerPref.Instance.starPerLevel[lv]);
		isLocked = lv > 0 && BBPlayerPref.Instance.starPerLevel[lv - 1] <= 0;
		isLockByVideo = lv >= 20 && !BBPlayerPref.Instance.allLevelsUnlock.val;
		videoImage.gameObject.SetActive(isLockByVideo);
	}
}
