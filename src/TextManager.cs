// The game's own translator: texts by key from StreamingAssets/strings.txt, one key=value a line.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TextManager {
	public static readonly TextManager translate = new TextManager();
	Dictionary<string, string> strings;

	public SystemLanguage systemLanguage {
		get { return Application.systemLanguage; }
	}

	public string this[string key] {
		get {
			// The file is read once, on the first lookup.
			if (strings == null) {
				strings = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "strings.txt"))) {
					int i = line.IndexOf('=');
					// Splits at the first '=', so a value may hold '='. A line with no '=' or an
					// empty key is skipped, and a repeated key keeps its last value.
					if (i > 0) strings[line.Substring(0, i)] = line.Substring(i + 1);
				}
			}
			string s;
			// An unknown key returns the key itself.
			return strings.TryGetValue(key, out s) ? s : key;
		}
	}
}
