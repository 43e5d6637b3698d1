/*
 * Switches the Animator on camout on or off to match camActive each time ZoomOut is called.
 */
using UnityEngine;

public class CameraOut : MonoBehaviour {
    public Animator animCam;
    public Camera camout;
    public bool camActive;

    public void ZoomOut() {

        // Each call overwrites any animCam set in the Inspector with camout's own Animator.
        animCam = camout.GetComponent<Animator>();
        if (camActive == false)
        {
            animCam.enabled = false;
        }
        else
            animCam.enabled = true;
        
        camout.GetComponent<Animator>().enabled = animCam.enabled;
    }
}
