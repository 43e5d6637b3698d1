/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate object.
 */
using UnityEngine;

public class DontDestroyForManagersRoot : MonoBehaviour
{
	public static DontDestroyForManagersRoot main = null;

	void Awake() {
		if (main != null && main != this) {
			Destroy(gameObject);
			Destroy(this);
		}
		else {
			main = this;
			DontDestroyOnLoad(gameObject);
		}
	}
}
