/*
 * Chooses a font for the language reported by TextManager.translate.systemLanguage: the first
 * SpecialCase with that language wins, and otherwise defaultFont is returned, including when
 * specials is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontPicker : MonoBehaviour {
	public Font defaultFont;
	public List<SpecialCase> specials;

	[System.Serializable]
	public class SpecialCase{
		public SystemLanguage lang;
		public Font font;
	}

	public Font font{
		get{
			if(specials != null){
				foreach(var s in specials){
					if(s.lang.Equals(TextManager.translate.systemLanguage))return s.font;
				}
			}
			return defaultFont;
		}
	}
}
