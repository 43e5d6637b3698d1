// The game's own level selector map piece: one world, its reperes, and the cubes of its 20 levels at its LevelSelectorPoint children.
using UnityEngine;

public class LevelSelectorBG : MonoBehaviour {
	public LevelSelectorRepere[] reperes;
	public LevelSelectorCube cubePrefab;

	public void SetPosition(int cursor) {
		LevelSelectorPoint[] points = GetComponentsInChildren<LevelSelectorPoint>(true);
		for (int i = 0; i < points.Length && cursor * 20 + i < LevelsManagerPrefab.Instance.LevelList.Count; i++) {
			LevelSelectorCube cube = Instantiate(cubePrefab, points[i].transform.position, points[i].transform.rotation, points[i].transform);
			cube.name = "Level" + Common.int2String000(cursor * 20 + i + 1) + "(Clone)";
			cube.SetLevel(cursor * 20 + i);
		}
	}
}
