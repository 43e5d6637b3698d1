// The game's own level button of the level selector map (declared; behaviour comes later).
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectorCube : MonoBehaviour {
	public Image videoImage;
	public bool isLockByVideo;
}
