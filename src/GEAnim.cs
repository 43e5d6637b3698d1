using System;
using UnityEngine;

// A page's show/hide animation: lasts `duration` seconds of real time (runs while the game is paused).
public class GEAnim : MonoBehaviour {
	public float duration = 0.3f;
	float end = -1f;
	Action onDone;

	public bool IsAnimating() {
		return end >= 0f;
	}

	public void Show() {
		Begin(null);
	}

	public void Hide(Action done) {
		Begin(done);
	}

	void Begin(Action done) {
		end = Time.realtimeSinceStartup + duration;
		onDone = done;
	}

	void Update() {
		if (end >= 0f && Time.realtimeSinceStartup >= end) {
			end = -1f;
			Action done = onDone;
			onDone = null;
			if (done != null) done();
		}
	}
}
