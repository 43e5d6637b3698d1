/*
 * Schedules Android local notifications when the app is paused and clears them on Start and on
 * resume. On pause, each active Notif is scheduled its day count ahead with the app name put in
 * place of "%1s", followed by any NotifParams added through addNotif. Scheduling and clearing
 * depend on the Android flag alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalNotif : MonoBehaviour{
	public bool Android;
	public bool iOS;
	public bool WP8;
	public TranslatedString app_name;
	public Notif[] notifs;
	private static LocalNotif instance = null;
	public static LocalNotif I{
		get{
			if(instance == null){
				instance = FindObjectOfType<LocalNotif>();
			}
			return instance;
		}
	}
	public int[] time = {1,3,7,14,21,28,35};
	private List<NotifParams> notifsParams = new List<NotifParams>();

	void Awake(){
		if(this != I){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this);
	}

	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) createNotifs ();
		else Init ();
	}

	void Start () {
		Init ();
	}
	void Init(){
		clearNotifs ();
	}
	void clearNotifs(){
		if(!isEnable ())return;
		AndroidPlugin.Alerts.clear ();
	}
	bool isEnable(){
		return Android;
	}
	void createNotifs(){
		clearNotifs ();
		foreach (Notif n in notifs) {
			if(!n.active)continue;
			// Each notification fires one hour before the full day count: day 3 schedules 71 hours
			// ahead with track "Notif/3j", while day 0 falls in the past and createNotif drops it.
			createNotif(System.DateTime.Now.AddDays (n.day).AddHours(-1), n.text.str.Replace("%1s",app_name.str), "Notif/"+n.day + "j");
		}
		foreach (NotifParams n in notifsParams){
			createNotif(n.time, n.content, n.track);
		}
	}
	void createNotif(System.DateTime time, string content, string track){
		var span = time - System.DateTime.Now;
		if(span.TotalSeconds <= 0)return;
		if(!isEnable ())return;
		// Turns the relative span into an absolute time on the plugin's millisecond clock.
		AndroidPlugin.Alerts.add (
			AndroidPlugin.Alerts.currentTimeMillis()+(long)span.TotalMilliseconds,
			app_name.str,
			content,
			track
		);
	}

	public void clear(){
		notifsParams.Clear ();
	}
	public void addNotif(NotifParams f){
		notifsParams.Add (f);
	}
}
