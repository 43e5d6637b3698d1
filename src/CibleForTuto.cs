/*
 * Keeps a tutorial marker midway between the camera and its target monster, facing the camera.
 */
using UnityEngine;

public class CibleForTuto : MonoBehaviour {

    public Transform targetMonster;
    int i = 0;

	// Update is called once per frame
	public void Update () {
        if (i < 2)
        {
            transform.SetParent(targetMonster);
            i++;
        }
        // For example, a camera at (0,10,0) and a target at (0,0,20) place the marker at (0,5,10).
        transform.position = (Camera.main.transform.position + transform.parent.position) / 2;
        transform.LookAt(Camera.main.transform);
	}
}
