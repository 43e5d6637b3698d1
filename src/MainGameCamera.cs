// The game's own playing camera: intro and firing bubbles (declared; behaviour comes later).
using UnityEngine;

public class MainGameCamera : MonoBehaviour {
	public enum TypeOfBBFire { normal, ice, glass }

	public bool isTapingOnUI;
	public float UpdateState;

	public void skipIntro() {
	}

	public void setTypeOfBB(TypeOfBBFire type) {
	}
}
