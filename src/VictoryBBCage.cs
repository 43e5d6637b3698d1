// The game's own victory sounds of a freed cage (declared; behaviour comes later).
using UnityEngine;

public class VictoryBBCage : MonoBehaviour {
	public void RandSound() {
	}
}
