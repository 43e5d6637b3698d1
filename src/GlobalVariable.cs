// The game's own shared settings: the names and tags that set off a bomb and that its blast moves, and a few sounds.
using System.Collections.Generic;

public class GlobalVariable {
	public enum enumSounds { youpiSound, bottlebreakSound }

	static GlobalVariable instance;
	public static GlobalVariable Instance {
		get { return instance ?? (instance = new GlobalVariable()); }
	}

	public List<string> BBBombExplosionItemList = new List<string> { "BBBody", "BBEnemyBody", "BBObj", "CageWood", "CageMetal" };
	public RefAudioClip[] sounds = { new RefAudioClip { name = "youpi" }, new RefAudioClip { name = "bottlebreak" } };

	public static void playSound(enumSounds sound) {
		if (BBPlayerPref.Instance.Sound.val) SoundEventManager.I.PlayMulti(Instance.sounds[(int)sound]);
	}
}
