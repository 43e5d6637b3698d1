// The game's own tutorial settings: the bonus a tutorial lets the player try (declared; behaviour comes later).
public class TutoManager {
	static TutoManager instance;
	public static TutoManager Instance {
		get { return instance ?? (instance = new TutoManager()); }
	}

	public ShopManager.enumBonus BonusToTest;
}
