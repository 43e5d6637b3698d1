/*
 * Waits in real time, so the wait still ends while Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

// Coroutine helpers.
public static class CoroutineUtil {
	public static IEnumerator WaitForRealSeconds(float time) {
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end) yield return null;
	}
}
