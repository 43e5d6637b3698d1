/*
 * Sound hooks for a cinematic, playing clips from the sound array by index. One-shot clips are
 * duplicated configs that runSound registers on onCloseCinematic, which mutes them when the
 * component is disabled or destroyed.
 */
using System;
using UnityEngine;

public class SoundCinematic : MonoBehaviour
{
	public RefAudioClip[] sound;
	/// <summary>
	/// Starts with an empty handler so invoking it never hits a null delegate.
	/// </summary>
	public event Action onCloseCinematic = () => { };

	public void	PlaySound(int value, bool ActivateLoop = false)
	{
		if (BBPlayerPref.Instance.Sound.val)
		{
			if (!ActivateLoop)
				runSound(sound[value], 0f);
			else
				SoundEventManager.I.PlayLoop(sound[value], 0.2f, 0f);
		}
	}

	void	OnDisable()
	{
		onCloseCinematic();
	}

	void	OnDestroy()
	{
		onCloseCinematic();
	}

	void	runSound(RefAudioClip sfx, float delay)
	{
		AudioClipConfig s = SoundEventManager.I.findcfg(sfx).dup();
		SoundEventManager.I.Play(s, delay);
		onCloseCinematic += () => { s.globalMulVolume = 0f; };
	}

	public void	StopLoop(int value)
	{
		if (SoundEventManager.I.findcfg(sound[value]).isPlaying)
			SoundEventManager.I.StopLoopNow(sound[value]);
	}

	public void	BBPanicVoices()
	{
		// Random.Range(0, 3) yields 0 to 2, mapped to clips 0, 1 and 5.
		int rand = UnityEngine.Random.Range(0, 3);
		int index = 0;
		switch (rand)
		{
			case 0 : index = 0;
			break;
			case 1 : index = 1;
			break;
			case 2 : index = 5;
			break;
			default : index = 0;
			break;
		}
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(sound[index], 0f);
	}

	public void	BBRandomVoices()
	{
		int rand = UnityEngine.Random.Range(0, 8);
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(sound[rand], 0f);
	}

	public void	EnemiesRandomVoices()
	{
		// Indices 8 to 14, so the array needs at least 15 clips.
		int rand = UnityEngine.Random.Range(8, 15);
		if (BBPlayerPref.Instance.Sound.val)
			SoundEventManager.I.PlayMulti(sound[rand], 0f);
	}
}
