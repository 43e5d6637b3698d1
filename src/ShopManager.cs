// The game's own bonus shop (declared; behaviour comes later).
public class ShopManager {
	public enum enumBonus { meteorstorm, blueMeteorstorm, iceMeteorstorm, iceBB, glassBB, thunderbolt, tornado, waterGeyser }

	static ShopManager instance;
	public static ShopManager Instance {
		get { return instance ?? (instance = new ShopManager()); }
	}

	public bool AnPopupIsOpen;
	public string from;
	public enumBonus selectedBonus;
}
