// The game's own shared settings: tags a blast moves, and a few sounds (declared; behaviour comes later).
using System.Collections.Generic;

public class GlobalVariable {
	public enum enumSounds { youpiSound, bottlebreakSound }

	static GlobalVariable instance;
	public static GlobalVariable Instance {
		get { return instance ?? (instance = new GlobalVariable()); }
	}

	public List<string> BBBombExplosionItemList = new List<string>();

	public static void playSound(enumSounds sound) {
	}
}
