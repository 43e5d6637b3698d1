/*
 * Maps BBPlayerPref.Instance.sceneNeedToLoad to a scene name and starts loading it asynchronously
 * without keeping the returned operation. Values without a case log an error and load nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadingScript : MonoBehaviour
{ // Use this for initialization
    void Start()
    {

        // Stays empty only on the default path, which returns before LoadSceneAsync.
        string _SceneMame = string.Empty;
        switch (BBPlayerPref.Instance.sceneNeedToLoad)
        {
            case BBPlayerPref.enumSceneToLoad.levelSelector:
                _SceneMame = "LevelSelector 1";
                break;
            case BBPlayerPref.enumSceneToLoad.cinematic1:
                _SceneMame = "SceneCutsceneScaffold";
                break;
            case BBPlayerPref.enumSceneToLoad.cinematic2:
                _SceneMame = "SceneCutsceneSmallIsland";
                break;
            case BBPlayerPref.enumSceneToLoad.cinematic3:
                _SceneMame = "SceneCutsceneTrain";
                break;
            case BBPlayerPref.enumSceneToLoad.tuto:
                _SceneMame = "SceneTuto";
                break;
            case BBPlayerPref.enumSceneToLoad.game:
                _SceneMame = "SceneGame";
                break;
            default:
                Debug.LogError("BAD SCENE NAME!!!!");
                return;
        }
        SceneManager.LoadSceneAsync(_SceneMame);
    }
}
