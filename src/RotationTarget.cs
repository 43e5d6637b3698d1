/*
 * Pulses the object's x and y scale each frame, growing 0.5% per call for 20 calls and then
 * shrinking by the same factor for 20, with z unchanged; calls do nothing while the component is
 * disabled.
 */
using UnityEngine;

public class RotationTarget : MonoBehaviour {

	int countDirection=0;
	private enum enumDirection {up,down};
	enumDirection direction=enumDirection.up;

	public void AnimateTarget(){
		if (this.enabled == false)
			return;
		
		countDirection++;
		switch (direction) {
		case enumDirection.up:
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x*1.005f, gameObject.transform.localScale.y*1.005f, gameObject.transform.localScale.z);
			break;
		case enumDirection.down:
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x/1.005f, gameObject.transform.localScale.y/1.005f, gameObject.transform.localScale.z);
			break;
		}


		// Twenty steps reach about 1.005^20 ≈ 1.105 times the starting size, and the opposite run
		// divides back.
		if (countDirection >= 20) {
			switch (direction) {
			case enumDirection.up:
				direction = enumDirection.down;
				break;
			case enumDirection.down:
				direction = enumDirection.up;
				break;
			}
			countDirection = 0;
		}
	}

	void Update () {
		AnimateTarget ();
	}


}
