/*
 * Keeps one instance that persists across scene loads and destroys any later duplicate component.
 * On each GUI pass it draws a bold "TEST MODE ENABLED" label at the bottom-left of the screen.
 * Four white copies offset by 2 pixels surround a black copy, which gives the label an outline.
 */
using UnityEngine;

public class DEBUGMODE : MonoBehaviour {
	public static DEBUGMODE d;

	// Use this for initialization
	void Awake () {
		if(d != this && d != null){
			Destroy(this);
		}else{
			d = this;
			DontDestroyOnLoad(this);
		}
	}

	void OnGUI(){
		GUIStyle s = new GUIStyle();
		s.fontSize = 12;
		GUIContent content = new GUIContent("TEST MODE ENABLED");
		s.fontStyle = FontStyle.Bold;
		int y = Screen.height;
		int size = s.fontSize;

		s.normal.textColor = Color.white;
		GUI.Label(new Rect(0,y-size,500,size), content, s);
		GUI.Label(new Rect(0,y-size-2,500,size), content, s);
		GUI.Label(new Rect(2,y-size,500,size), content, s);
		GUI.Label(new Rect(2,y-size-2,500,size), content, s);

		s.normal.textColor = Color.black;
		GUI.Label(new Rect(1,y-size-1,500,size), content, s);
	}
}
