// The game's own bouncing bubble of the home screen (declared; behaviour comes later).
using UnityEngine;

public class BouncingBB : MonoBehaviour {
	public bool isFromLeft;
	public bool moveForward;
}
