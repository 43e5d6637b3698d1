// The game's own bonus shop (one per scene that shows the Shop page): choosing a bonus opens ConfirmPurchase when
// the coins suffice and NeedMoney when not; confirming buys it; the coins-for-a-video offer finds no video.
using UnityEngine;

public class ShopManager : MonoBehaviour {
	// The bonuses in the order of the spell panels: BonusMeteors, BonusBB, BonusCataclysm.
	public enum enumBonus { meteorstorm, blueMeteorstorm, iceMeteorstorm, iceBB, glassBB, thunderbolt, tornado, waterGeyser }

	public static ShopManager Instance { get; private set; }

	public UIServerNix UIServ;
	public bool AnPopupIsOpen;
	public string from;
	public enumBonus selectedBonus;

	void Awake() {
		Instance = this;
	}

	public void selectBonus(int bonus) {
		selectedBonus = (enumBonus)bonus;
		PluginScript.Instance.track(from + "Select/" + selectedBonus);
		openPopup(BBPlayerPref.Instance.Coins.val >= BBPlayerPref.Instance.bonusPrice[bonus] ? "ConfirmPurchase" : "NeedMoney");
	}

	public void confirmPurchase() {
		BBPlayerPref.Instance.buyABonus();
		PluginScript.Instance.track(from + "Buy/" + selectedBonus);
		closePopup();
	}

	public void coinsForVideo() {
		PluginScript.Instance.track(from + "Video");
		openPopup("NoVieoAvaible");
	}

	public void closePopup() {
		UIServ.HidePageOver("ConfirmPurchase");
		UIServ.HidePageOver("NeedMoney");
		UIServ.HidePageOver("NoVieoAvaible");
		AnPopupIsOpen = false;
	}

	void openPopup(string popup) {
		UIServ.ShowPageOver(popup);
		AnPopupIsOpen = true;
	}
}
