// The game's own tutorial manager of "SceneTuto": the bonus the tutorial lets the player try, by the level's
// nbTuto (tutorial n teaches bonus n - 1 of ShopManager.enumBonus).
using UnityEngine;

public class TutoManager : MonoBehaviour {
	public static TutoManager Instance { get; private set; }

	public ShopManager.enumBonus BonusToTest;

	void Awake() {
		Instance = this;
		BonusToTest = (ShopManager.enumBonus)(LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto - 1);
	}
}
