/*
 * Rotates the target by fixed Euler angles and then by their negatives in the same call, so both
 * turns happen within one frame.
 */
using UnityEngine;

public class RotateBB : MonoBehaviour {

	public GameObject BBtoRotate;

	public void RotationBB()
	{
		BBtoRotate.transform.Rotate(2.2654f, -1.749f, 21.9081f);
		BBtoRotate.transform.Rotate(-2.2654f, 1.749f, -21.9081f);
		BBtoRotate.transform.Rotate(0f, 0f, 0f);

	}
}
