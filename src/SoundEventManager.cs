/*
 * Keeps a timeline of voices instead of audio: each play call adds a Voice with a start and an
 * end, IsPlaying and Playing test the current time against them, and Update drops ended voices and
 * runs their callbacks. findcfg shares one AudioClipConfig for each clip name. The instance is
 * made on first use and kept across scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The sound player: nothing is heard; a sound "plays" for its clip's length in real time.
public class SoundEventManager : MonoBehaviour {
	class Voice {
		public AudioClipConfig cfg;
		public float start, end;
		public bool loop;
		public Action done;
	}

	static SoundEventManager instance;
	public static SoundEventManager I {
		get {
			if (instance == null) {
				GameObject go = new GameObject("SoundEventManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SoundEventManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Keyed by clip name, so the first RefAudioClip seen for a name fixes the clip and length for
	/// every later one with that name.
	/// </summary>
	Dictionary<string, AudioClipConfig> cfgs = new Dictionary<string, AudioClipConfig>();
	List<Voice> voices = new List<Voice>();

	public AudioClipConfig findcfg(RefAudioClip clip) {
		AudioClipConfig cfg;
		if (!cfgs.TryGetValue(clip.name, out cfg)) {
			cfg = new AudioClipConfig { clip = clip };
			cfgs[clip.name] = cfg;
		}
		return cfg;
	}

	public void Play(RefAudioClip clip, float delay = 0f) {
		Play(findcfg(clip), delay);
	}

	public void Play(AudioClipConfig cfg, float delay = 0f) {
		// Earlier one-shots of this config are dropped without running their callbacks, so only
		// one sounds at a time; loops are kept.
		voices.RemoveAll(v => v.cfg == cfg && !v.loop);
		Add(cfg, delay, false, null);
	}

	public void PlayMulti(RefAudioClip clip, float delay = 0f) {
		Add(findcfg(clip), delay, false, null);
	}

	public void PlayMulti(RefAudioClip clip, Action callback, float delay = 0f) {
		Add(findcfg(clip), delay, false, callback);
	}

	public void PlayLoop(RefAudioClip clip, float fadeIn = 0f, float delay = 0f) {
		Add(findcfg(clip), delay, true, null);
	}

	public void StopLoop(RefAudioClip clip, float fadeOut) {
		AudioClipConfig cfg = findcfg(clip);
		// Min keeps an earlier end: a loop already set to stop in 1 s is not extended by a later
		// call with fadeOut 3.
		float end = Time.realtimeSinceStartup + fadeOut;
		foreach (Voice v in voices) {
			if (v.cfg == cfg && v.loop) v.end = Mathf.Min(v.end, end);
		}
	}

	public void StopLoopNow(RefAudioClip clip) {
		AudioClipConfig cfg = findcfg(clip);
		voices.RemoveAll(v => v.cfg == cfg && v.loop);
	}

	public bool IsPlaying(AudioClipConfig cfg) {
		return voices.Exists(v => v.cfg == cfg && Sounding(v));
	}

	// For the host: the clips heard now (a muted one is not heard).
	public List<string> Playing() {
		return voices.Where(v => Sounding(v) && v.cfg.globalMulVolume > 0f).Select(v => v.cfg.clip.name).ToList();
	}

	bool Sounding(Voice v) {
		float now = Time.realtimeSinceStartup;
		return now >= v.start && now < v.end;
	}

	void Add(AudioClipConfig cfg, float delay, bool loop, Action done) {
		float start = Time.realtimeSinceStartup + delay;
		// A loop ends at float.MaxValue, so only StopLoop or StopLoopNow end it; a one-shot with
		// delay 0.5 and length 2 sounds from now+0.5 to now+2.5.
		voices.Add(new Voice { cfg = cfg, start = start, end = loop ? float.MaxValue : start + cfg.clip.length, loop = loop, done = done });
	}

	void Update() {
		float now = Time.realtimeSinceStartup;
		// Walks a copy, because voices are removed here and a done callback may add new ones.
		foreach (Voice v in voices.ToArray()) {
			if (now >= v.end) {
				voices.Remove(v);
				if (v.done != null) v.done();
			}
		}
	}
}
