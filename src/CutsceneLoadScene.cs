/*
 * Loads the scene named in the inspector when letsLoadScene is called. The six listed names are
 * not loaded directly: each is stored as a BBPlayerPref scene enum and the "Loading" scene is
 * opened instead, while any other name is loaded as is.
 */
using UnityEngine;

public class CutsceneLoadScene : MonoBehaviour
{
	public string scene;
	public void	letsLoadScene()
	{
		switch (scene)
		{
			case "LevelSelector 1" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
			Application.LoadLevel("Loading");
			break;
			case "SceneGame" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
			Application.LoadLevel("Loading");
			break;
			case "SceneTuto" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
			Application.LoadLevel("Loading");
			break;
			case "SceneCutsceneScaffold" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
			Application.LoadLevel("Loading");
			break;
			case "SceneCutsceneSmallIsland" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic2;
			Application.LoadLevel("Loading");
			break;
			case "SceneCutsceneTrain" : BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic3;
			Application.LoadLevel("Loading");
			break;
			// Names outside the switch must be real scene names.
			default : Application.LoadLevel(scene);
			break;
		}
	}
}
