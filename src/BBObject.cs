// The game's own level item (a bomb barrel...): shots and the ice know it by this marker.
using UnityEngine;

public class BBObject : MonoBehaviour {
	public bool IceableObj;
}
