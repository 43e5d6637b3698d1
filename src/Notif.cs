// The game's own local notification setting (LocalNotif).
using System;

[Serializable]
public class Notif {
	public bool active;
	public int day;
	public TranslatedString text;
}
