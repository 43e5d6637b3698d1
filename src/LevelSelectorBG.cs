// The game's own level selector map piece (declared; behaviour comes later).
using UnityEngine;

public class LevelSelectorBG : MonoBehaviour {
	public LevelSelectorRepere[] reperes;

	public void SetPosition(int cursor) {
	}
}
