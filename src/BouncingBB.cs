// The game's own bouncing bubble of the home screen: it crosses the screen from its spawn, then
// falls away with its BouncingBBCage, which destroys it.
using UnityEngine;

public class BouncingBB : MonoBehaviour {
	public bool isFromLeft;
	public bool moveForward;
	public float speed = 10f;
	public float crossing = 60f;
	float travelled;

	void Update() {
		if (!moveForward) return;
		float step = speed * Time.deltaTime;
		if (travelled < crossing) {
			travelled += step;
			transform.Translate(0f, 0f, step);
		} else {
			transform.Translate(0f, -step, 0f);
			GetComponent<BouncingBBCage>().BBByeBye();
		}
	}
}
