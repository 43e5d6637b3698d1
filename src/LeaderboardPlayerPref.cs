/*
 * Sends changes in player-preference fields to leaderboards. Start subscribes each observer to its
 * preference's change event, and each change stores the newest value and marks it pending.
 * LateUpdate submits pending values through PluginScript at most once every 3 seconds and not at
 * all on Amazon, so only the last value in each window is sent. During play a single instance is
 * kept, and only a root object persists across scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class LeaderboardPlayerPref : MonoBehaviour {
	public bool debug;
	private static LeaderboardPlayerPref i;
	public static LeaderboardPlayerPref shared{
		get{
			if(i == null){
				i = FindObjectOfType<LeaderboardPlayerPref>();
			}
			return i;
		}
	}
	public GameObject defaultObservable;
	public List<A> observers;

	[System.Serializable]
	public class A{
		[leaderboard]
		public string leaderboard;
		public ScriptFieldPlayerPreference preference;
		public bool debug;

		private int v;
		private bool topush;

		public void onchange(int v){
			if(debug && LeaderboardPlayerPref.shared.debug){
				Debug.Log(this.leaderboard + " Nouveau score : " + v);
			}
			this.v = v;
			this.topush = true;
		}

		public void Send(){
			if(this.topush){
				PluginScript.Instance.submitScore(this.leaderboard, this.v);
				this.topush=false;
			}
		}
	}

	public bool add;

	void Awake(){
		if(Application.isPlaying){
			if(i != null && i != this){
				Destroy(this);
				Destroy(this.gameObject);
				return;
			}else if(!transform.parent){
				DontDestroyOnLoad(this);
			}
			i = this;
		}
	}

	void Start () {
		foreach(var o in observers){
			o.preference.f.onchange += o.onchange;
		}
	}

	float lastcheck;
	void LateUpdate(){
		// lastcheck starts at 0, so the first submission happens once Time.time reaches 3; on
		// Amazon lastcheck never advances and nothing is sent.
		if(Time.time - lastcheck < 3)return;
		if(AndroidPlugin.Core.IsAmazon())return;
		lastcheck = Time.time;
		foreach(var o in observers){
			o.Send();
		}
	}

}
