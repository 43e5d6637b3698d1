using UnityEngine;

public class autoDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes its object on the first Start, so the object never remains in a running scene.
        Destroy(this.gameObject);
	}
}
