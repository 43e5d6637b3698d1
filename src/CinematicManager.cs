/*
 * Runs a cutscene. It switches which camera is active, makes sure a level is chosen when the scene
 * starts, and loads SceneGame when the cutscene is skipped or Escape is pressed.
 */
using UnityEngine;

public class CinematicManager : MonoBehaviour {

	public Camera[] cam;

    public SceneLoader sceneLoader;

    public void OnCamera(int value)
	{
		for(int i=0; i<cam.Length; i++)
		{
			cam[i].gameObject.SetActive(false);
		}
		
		// value indexes cam; every camera is deactivated first so that only this one ends up
		// active.
		cam[value].gameObject.SetActive(true);
	}

    void Start()
    {
        // A negative lvToLoad means no level has been chosen, so level 0 is loaded and recorded as
        // the default.
        if(LevelsManagerPrefab.Instance != null && LevelsManagerPrefab.Instance.lvToLoad <0)
        {
            LevelsManagerPrefab.Instance.loadALevel(0);
            LevelsManagerPrefab.Instance.lvToLoad = 0;
            Debug.Log("Load default level");
        }
    }


    public void skipCinematic()
    {
        if (FindObjectOfType<SoundCinematic>())
        {
            // Stops looping sound 17 on the cinematic sound object, if one exists, before the
            // scene changes.
            FindObjectOfType<SoundCinematic>().StopLoop(17);
        }
        sceneLoader.LoadCutscene("SceneGame");
    }

    void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            skipCinematic();
            
        }
	}
	
}
