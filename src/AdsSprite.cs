// The game's own ad banner image (declared; behaviour comes later).
using UnityEngine;

public class AdsSprite : MonoBehaviour {
	public bool declancherPub;
	public int indexPubPluginScript;
}
