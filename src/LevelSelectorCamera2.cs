// The game's own level selector camera (declared; behaviour comes later).
using UnityEngine;

public class LevelSelectorCamera2 : MonoBehaviour {
	public void tapOnUI() {
	}
}
