/*
 * A static flag, false at startup, that keeps its value across scene loads because no scene object
 * owns it.
 */
using UnityEngine;

public static class LatestScenes {

	public static bool reloadedBuildingScene = false;

}
