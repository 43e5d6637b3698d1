// The game's own ad banner image: BBPlayerPref hides it, and the ad it opens, once the ads are bought off.
using UnityEngine;

public class AdsSprite : MonoBehaviour {
	public bool declancherPub;
	public int indexPubPluginScript;
}
