// The game's own one-off local notification (LocalNotif.addNotif).
using System;

public class NotifParams {
	public DateTime time;
	public string content;
	public string track;
}
