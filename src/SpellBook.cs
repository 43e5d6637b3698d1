// The game's own bonus spells of the level (its children): a button of the three spell panels casts one, spending one of
// its count (a tutorial's own bonus is free); the ice and glass bonuses set the type of the next bubble; a bonus with none
// left opens the shop.
using UnityEngine;

public class SpellBook : MonoBehaviour {
	public static SpellBook Instance { get; private set; }

	public string missedSpell;

	void Awake() {
		Instance = this;
	}

	public void cast(int bonus) {
		ShopManager.enumBonus spell = (ShopManager.enumBonus)bonus;
		BBPlayerPref pref = BBPlayerPref.Instance;
		bool tried = TutoManager.Instance && TutoManager.Instance.BonusToTest == spell;
		if (pref.bonusCpt[bonus] <= 0 && !tried) {
			missedSpell = spell.ToString();
			GameManager.Instance.shopFromIG = true;
			GameManager.Instance.showShop();
			return;
		}
		if (!tried) pref.bonusCpt[bonus] = pref.bonusCpt[bonus] - 1;
		pref.Nb_useBonus.val++;
		GameManager.Instance.NbBonusUsed++;
		PluginScript.Instance.track("InGame/Level" + (LevelsManagerPrefab.Instance.lvToLoad + 1).ToString("D4") + "/Bonus/" + spell);
		GameManager.Instance.closeSpellPanel();
		Camera.main.GetComponent<MainGameCamera>().letTheLevelMove();
		switch (spell) {
			case ShopManager.enumBonus.meteorstorm: GetComponentInChildren<SceneMeteorstorm>().GreatMeteor(); break;
			case ShopManager.enumBonus.blueMeteorstorm: GetComponentInChildren<SceneBlueMeteorstorm>().GreatMeteor(); break;
			case ShopManager.enumBonus.iceMeteorstorm: GetComponentInChildren<SceneIceMeteorstorm>().GreatMeteor(); break;
			case ShopManager.enumBonus.iceBB: GetComponentInChildren<SceneBBChanger>().BBFireChange((int)MainGameCamera.TypeOfBBFire.ice); break;
			case ShopManager.enumBonus.glassBB: GetComponentInChildren<SceneBBChanger>().BBFireChange((int)MainGameCamera.TypeOfBBFire.glass); break;
			case ShopManager.enumBonus.thunderbolt: GetComponentInChildren<SceneThunderbolt>().GreatThunder(); break;
			case ShopManager.enumBonus.tornado: GetComponentInChildren<SceneTornado>().GreatTornado(); break;
			case ShopManager.enumBonus.waterGeyser: GetComponentInChildren<SceneWaterGeyser>().GreatGeyser(); break;
		}
	}
}
