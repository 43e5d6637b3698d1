// The game's own level selector map piece: one world, its reperes, and the cubes of its 20 levels at its LevelSelectorPoint children.
using UnityEngine;

public class LevelSelectorBG : MonoBehaviour {
	public LevelSelectorRepere[] reperes;
	public LevelSelectorCube cubePrefab;

	public void SetPosition(int cursor) {
		LevelSelectorPoint[] points = GetComponentsInChildren<LevelSelectorPoint>(true);
		for (int i = 0, level = cursor * 20; i < points.Length && level < LevelsManagerPrefab.Instance.LevelList.Count; i++, level++) {
			LevelSelectorCube cube = Instantiate(cubePrefab, points[i].transform.position, points[i].transform.rotation, points[i].transform);
			cube.name = "Level" + Common.int2String000(level + 1) + "(Clone)";
			cube.SetLevel(level);
		}
	}
}
