/*
 * Routes scene change requests, mostly through an intermediate "Loading" scene: the target is
 * stored in BBPlayerPref.Instance.sceneNeedToLoad, then "Loading" is loaded. letsLoadScene handles
 * advancing from inside SceneGame, where the end of the level list, a pending cinematic or a
 * locked tutorial overrides the request. It also sends PluginScript tracking events before leaving
 * a game or tutorial. LetsLoadScene is a reduced variant with only the end-of-list and tutorial
 * checks, and LoadCutscene loads by name with no checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// isTuto is reset on every call and set again only for the tutorial scene or when a tutorial
    /// is chosen below.
    /// </summary>
    public void letsLoadScene(string scene)
    {
        if (LevelsManagerPrefab.Instance)
        {
            LevelsManagerPrefab.Instance.isTuto = false;
        }

        if (scene == "SceneTuto")
        {
            LevelsManagerPrefab.Instance.isTuto = true;
        }
        else if (scene == "SceneGame" && (SceneManager.GetActiveScene().name == "SceneGame"))
        {
            // Asking for SceneGame from inside SceneGame means advancing to lvToLoad. A value at
            // or past LevelList.Count means no level is left, so the level selector opens instead.
            if (LevelsManagerPrefab.Instance.lvToLoad >= LevelsManagerPrefab.Instance.LevelList.Count)
            {
                // goto level selector
                BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
                SceneManager.LoadScene("Loading");
                return;
            }
            {
                // need to play cinematic
                int nbCinematic = LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbCinematic;
                // A nonzero nbCinematic indexes cinematicName, and the matched name picks the
                // cinematic target. A name matching none of the three cases leaves sceneNeedToLoad
                // unchanged before "Loading" loads. A cinematic takes precedence over the tutorial
                // check.
                if (nbCinematic != 0)
                {
                    switch (LevelsManagerPrefab.Instance.cinematicName[nbCinematic])
                    {
                        case "SceneCutsceneScaffold":
                            BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
                            break;
                        case "SceneCutsceneSmallIsland":
                            BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic2;
                            break;
                        case "SceneCutsceneTrain":
                            BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic3;
                            break;
                    }

                    SceneManager.LoadScene("Loading");
                    return;
                }
                // need to play tuto
                int nbTuto = LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto;
                // The tutorial is shown only when the level names one (nbTuto nonzero) and its
                // LevelTutoLocker entry is false.
                if ((nbTuto != 0) && !BBPlayerPref.Instance.LevelTutoLocker[nbTuto])
                {
                    // The level number is padded to four digits; for example, lvToLoad 7 gives
                    // "InGame/Level0007/GoodJob/Next".
                    PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next");
                    LevelsManagerPrefab.Instance.isTuto = true;
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
                    SceneManager.LoadScene("Loading");
                    return;
                }
            }
        }

        // Reached when no override returned. Known names go through "Loading", and any other name
        // is loaded directly by the default case.
        switch (scene)
        {
            case "SceneGame":
            {
                    // Tracking happens only when leaving a game or tutorial. From a tutorial, the
                    // label uses nbTuto padded to two digits; for example, 3 gives "Tutorial03".
                    if (SceneManager.GetActiveScene().name == "SceneGame")
                    {
                        PluginScript.Instance.track("InGame/Level" + LevelsManagerPrefab.Instance.lvToLoad.ToString("D4") + "/GoodJob/Next");
                    }
                    if (SceneManager.GetActiveScene().name == "SceneTuto")
                    {
                        PluginScript.Instance.track("InGame/Tutorial" + LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto.ToString("D2") + "/GoodJob/Next");
                    }
                BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.game;
                SceneManager.LoadScene("Loading");
            } break;
            case "SceneTuto":
                {
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
                    SceneManager.LoadScene("Loading");
                } break;
            case "SceneCutsceneScaffold":
                {
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic1;
                    SceneManager.LoadScene("Loading");
                } break;
            case "SceneCutsceneSmallIsland":
                {
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic2;
                    SceneManager.LoadScene("Loading");
                } break;
            case "SceneCutsceneTrain":
                {
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.cinematic3;
                    SceneManager.LoadScene("Loading");
                } break;
            case "LevelSelector 1":
                {
                    if (SceneManager.GetActiveScene().name == "SceneGame" || SceneManager.GetActiveScene().name == "SceneTuto")
                    {
                        string eventName = string.Empty;
                        int nextGameLevel = 0;
                        // The open page decides both the event name and the level label. Pause and
                        // LosePanel add one to lvToLoad and WinPanel adds none; for example,
                        // pausing with lvToLoad 4 gives "Level0005".
                        if (GameManager.Instance.UIServ._currentPage == "Pause")
                        {
                            eventName = eventName + "Pause";
                            nextGameLevel = 1;
                        }
                        else if (GameManager.Instance.UIServ._currentPage == "WinPanel")
                        {
                            eventName = eventName + "GoodJob";
                        }
                        else if (GameManager.Instance.UIServ._currentPage == "LosePanel")
                        {
                            eventName = eventName + "GameOver";
                            nextGameLevel = 1;
                            // The game-over music loop is stopped only if it is currently playing.
                            if (SoundEventManager.I.findcfg(GameManager.Instance.musicGameOver).isPlaying)
                            {
                                SoundEventManager.I.StopLoopNow(GameManager.Instance.musicGameOver);
                            }
                        }
                        string level = "Level" + (LevelsManagerPrefab.Instance.lvToLoad + nextGameLevel).ToString("D4");
                        if (SceneManager.GetActiveScene().name == "SceneTuto")
                        {
                            level = "Tutorial" + LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad + nextGameLevel].nbTuto.ToString("D2");
                        }
                        // Any other page leaves eventName empty, so no event is sent, but the
                        // selector still loads.
                        if (!string.IsNullOrEmpty(eventName))
                        {
                            PluginScript.Instance.track("InGame/" + level + "/" + eventName + "/BackToLevelSelector");
                        }
                    }
                    BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
                    SceneManager.LoadScene("Loading");
                }
                break;
            default:
                {
                    // Names without a case skip the "Loading" scene entirely.
                    SceneManager.LoadScene(scene);
                }
                break;
        }
    }

    /// <summary>
    /// Uses the same isTuto reset and end-of-list handling as letsLoadScene. However, any level
    /// with a nonzero nbTuto goes to the tutorial regardless of LevelTutoLocker, cinematics are not
    /// checked, nothing is tracked, and every other request loads directly by name.
    /// </summary>
    public void LetsLoadScene(string scene)
    {
        if (LevelsManagerPrefab.Instance)
        {
            LevelsManagerPrefab.Instance.isTuto = false;
        }

        if (scene == "SceneTuto")
        {
            LevelsManagerPrefab.Instance.isTuto = true;
        }
        else if (scene == "SceneGame" && (SceneManager.GetActiveScene().name == "SceneGame"))
        {
            if (LevelsManagerPrefab.Instance.lvToLoad >= LevelsManagerPrefab.Instance.LevelList.Count)
            {
                // goto level selector
                BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.levelSelector;
                SceneManager.LoadScene("Loading");
                return;
            }
            if (LevelsManagerPrefab.Instance.LevelList[LevelsManagerPrefab.Instance.lvToLoad].nbTuto != 0)
            {
                LevelsManagerPrefab.Instance.isTuto = true;
                BBPlayerPref.Instance.sceneNeedToLoad = BBPlayerPref.enumSceneToLoad.tuto;
                SceneManager.LoadScene("Loading");
                return;
            }
        }

        switch (scene)
        {
            default:
                {
                    SceneManager.LoadScene(scene);
                }
                break;
        }
    }

    /// <summary>
    /// Loads the named scene immediately, without touching isTuto, sceneNeedToLoad or the "Loading"
    /// scene.
    /// </summary>
    public void LoadCutscene(string scene){
        SceneManager.LoadScene(scene);
    }
}
