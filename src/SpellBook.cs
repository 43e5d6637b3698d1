// The game's own bonus spells of the level (declared; behaviour comes later).
using UnityEngine;

public class SpellBook : MonoBehaviour {
	public static SpellBook Instance { get; private set; }

	public string missedSpell;

	void Awake() {
		Instance = this;
	}
}
