// The game's own translated text field: the text of key.
using System;

[Serializable]
public class TranslatedString {
	public string key;

	public string str {
		get { return TextManager.translate[key]; }
	}

	public override string ToString() {
		return str;
	}
}
