// The game's own level item (declared; behaviour comes later).
using UnityEngine;

public class BBObject : MonoBehaviour {
	public bool IceableObj;
}
