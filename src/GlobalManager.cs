// The game's own holder of the scene the Loading scene goes to.
public class GlobalManager {
	static GlobalManager instance;
	public static GlobalManager Instance {
		get { return instance ?? (instance = new GlobalManager()); }
	}

	public LoadingManager.enumSceneToLoad sceneToLoad;
}
