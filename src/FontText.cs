/*
 * On Start, which also runs in edit mode, finds the Text component and, if no picker is set, takes
 * a FontPicker whose defaultFont matches the text's current font, then applies that picker's font.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
[RequireComponent (typeof (Text))]
public class FontText : MonoBehaviour {
	public FontPicker fontPicker;
	public Text t;

	// Use this for initialization
	void Start () {
		if(t == null){
			t = GetComponent<Text>();
		}
		if(fontPicker == null){
			FontPicker[] fps = FindObjectsOfType<FontPicker>();
			fontPicker = (new List<FontPicker>(fps)).Find(x => x.defaultFont == t.font);
		}
		if(fontPicker != null){
			t.font = fontPicker.font;
		}
	}

}
