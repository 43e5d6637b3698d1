/*
 * Routes scene changes through the Loading scene. LoadLevel releases LevelsManagerPrefab, stores
 * the requested scene in GlobalManager and loads Loading. Start runs loadCoroutine, which waits
 * 0.01 s and then loads Menu for None, Home or any other value and Main2 for Game. For
 * LevelSelector it sets BBPlayerPref's own request and loads Loading again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class LoadingManager : MonoBehaviour {

    public enum enumSceneToLoad
    {
		None,
        Home,
        LevelSelector,
        Game

    }


    public Slider uiSlider;
    public static void LoadLevel(enumSceneToLoad sceneToLoad)
    {

        if (LevelsManagerPrefab.Instance != null)
        {
            LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
        }
        GlobalManager.Instance.sceneToLoad = sceneToLoad;
        SceneManager.LoadScene("Loading");

    }

    private void Awake()
    {
    }


    void Start()
    {

        StartCoroutine(loadCoroutine());

    }

    IEnumerator loadCoroutine()
    {
        yield return new WaitForSeconds(0.01f);
        switch (GlobalManager.Instance.sceneToLoad)
        {
			case enumSceneToLoad.None:
                SceneManager.LoadScene("Menu");
				break;
			case enumSceneToLoad.Home:
                SceneManager.LoadScene("Menu");
				break;
			// The flag set on BBPlayerPref is the value LoadingScript switches on to choose the
			// level selector scene.
			case enumSceneToLoad.LevelSelector:
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
                    SceneManager.LoadScene("Loading");

                    break;
			case enumSceneToLoad.Game:
                SceneManager.LoadScene("Main2");
				break;
			default:
                SceneManager.LoadScene("Menu");
                break;
        }
    }

}
