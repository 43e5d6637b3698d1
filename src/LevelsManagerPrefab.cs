// The game's own level list and level builder: levels read from StreamingAssets/Levels/Dev (tutorials
// from Levels/Tuto), kept across scenes; the chosen level is built when "SceneGame" or "SceneTuto" loads.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsManagerPrefab : MonoBehaviour {
	public static LevelsManagerPrefab Instance { get; private set; }

	public int lvToLoad = -1;
	public bool isTuto;
	public List<LevelProfile> LevelList = new List<LevelProfile>();
	public string[] cinematicName = { "", "SceneCutsceneScaffold", "SceneCutsceneSmallIsland", "SceneCutsceneTrain" };
	public GameObject[] prefabs = new GameObject[0];

	static string LevelPath(string folder) {
		return Path.Combine(Application.streamingAssetsPath, "Levels", folder) + Path.DirectorySeparatorChar;
	}

	/// <summary>
	/// A second copy, such as one placed in a scene loaded later, destroys itself, so Instance and
	/// the level list stay with the first copy, which survives scene loads.
	/// </summary>
	void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		// Files are sorted ordinally, so LevelList indexes follow file names: Level001.txt comes
		// before Level002.txt, but a name like Level10 would sort before Level2.
		foreach (string file in Directory.GetFiles(LevelPath("Dev"), "*.txt").OrderBy(f => f, System.StringComparer.Ordinal)) {
			LevelProfile level = new LevelProfile(Path.GetFileNameWithoutExtension(file));
			level.loadMe(LevelPath("Dev"));
			LevelList.Add(level);
		}
		// OnDestroy removes this handler, so a destroyed manager gets no more scene events.
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDestroy() {
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		// Any other scene leaves isTuto unchanged, and lvToLoad at its default of -1 builds
		// nothing.
		if (scene.name != "SceneGame" && scene.name != "SceneTuto") return;
		isTuto = scene.name == "SceneTuto";
		if (lvToLoad >= 0) loadALevel(lvToLoad);
	}

	public void loadALevel(int index) {
		LevelProfile level = LevelList[index];
		// A tutorial reads the file of the same name from Levels/Tuto on each load, and LevelList
		// keeps the Dev version.
		if (isTuto) {
			level = new LevelProfile(level.fileName);
			level.loadMe(LevelPath("Tuto"));
		}
		foreach (SceneObject o in level.sceneObjects) {
			// Prefabs are matched by name and a null entry is skipped; an object with no prefab is
			// logged and left out of the scene.
			GameObject prefab = System.Array.Find(prefabs, p => p && p.name == o.name);
			if (prefab == null) {
				Debug.LogError("loadALevel: no prefab " + o.name);
				continue;
			}
			GameObject go = Instantiate(prefab, o.position, o.rotation);
			go.name = o.name;
			go.transform.localScale = o.scale;
			BBMonster monster = go.GetComponent<BBMonster>();
			if (monster != null) {
				monster.hatType = o.HatType;
				monster.isTutoTarget = o.tutoTarget;
			}
			// Only an object marked tutoTarget is handed to the scene's CibleForTuto, so if
			// several are marked, the last one built wins.
			CibleForTuto target = FindObjectOfType<CibleForTuto>();
			if (o.tutoTarget && target != null) target.targetMonster = go.transform;
		}
	}

	public void KillMeIfIamFamous(bool b) {
		if (b) Destroy(gameObject);
	}
}
