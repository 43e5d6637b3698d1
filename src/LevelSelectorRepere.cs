/*
 * Empty marker component; LevelSelectorManager reads its instances through LevelSelectorBG.reperes
 * to place, align and cull worlds.
 */
using UnityEngine;

public class LevelSelectorRepere : MonoBehaviour {
}
