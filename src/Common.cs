/*
 * Static helpers for mouse picking through a camera, a few PlayerPrefs flags and counters,
 * zero-padded number and time formatting, and list or array utilities for swapping, shuffling,
 * copying, enum parsing and sorting. They keep no state of their own beyond what they read from
 * and write to PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class Common
{
	/// <summary>
	/// Returns the collider's object under the mouse only on the frame Fire1 is released, the
	/// camera is active and the pointer lies inside its viewport; otherwise null.
	/// </summary>
	public static GameObject	GetClickedItem(Camera camera)
	{
		if (Input.GetButtonUp("Fire1"))
 		{
			if (!camera.gameObject.activeInHierarchy)
				return (null);
			Vector3 mp =  Input.mousePosition;
			if (!camera.pixelRect.Contains(mp))
				return (null);
			RaycastHit hitInfo;
			Ray ray = camera.ScreenPointToRay(mp);
			
			if (Physics.Raycast(ray, out hitInfo))
				return (hitInfo.collider.gameObject);
			else
				return (null);
 		}
		else
			return (null);
	}
	
	/// <summary>
	/// Same raycast without the button or active checks, so it can be polled every frame for hover.
	/// </summary>
	public static GameObject	GetClickedItemOnMouse(Camera camera)
	{
		Vector3 mp =  Input.mousePosition;
		if (!camera.pixelRect.Contains(mp))
			return (null);
		RaycastHit hitInfo;
		Ray ray = camera.ScreenPointToRay(mp);
		
		if (Physics.Raycast(ray, out hitInfo))
			return (hitInfo.collider.gameObject);
		else
			return (null);
	}

	/// <summary>
	/// Returns the hit object's root rather than the collider's object, and checks the camera
	/// object's own active flag.
	/// </summary>
	public static GameObject	GetClickedItemRoot(Camera camera)
	{
		if (Input.GetButtonUp("Fire1"))
 		{
			if (!camera.gameObject.active)
				return (null);
			Vector3 mp =  Input.mousePosition;
			if (!camera.pixelRect.Contains(mp))
				return (null);
			RaycastHit hitInfo;
			Ray ray = camera.ScreenPointToRay(mp);
			
			if (Physics.Raycast(ray, out hitInfo))
				return (hitInfo.transform.root.gameObject);
			else
				return (null);
 		}
		else
			return (null);
	}

	static public int	getSentBubbleBlast()
	{
		return (PlayerPrefs.GetInt("sentBubbleBLast", 0));
	}
	
	static void	setSentBubbleBlast(int num)
	{
		PlayerPrefs.SetInt("sentBubbleBLast", num);
	}
	
	static public void	addSentBubbleBlast(int num)
	{
		setSentBubbleBlast(getSentBubbleBlast() + num);
	}
	

	
	/// <summary>
	/// True until setFirstLaunch stores 1 under the same key.
	/// </summary>
	static public bool	firstLaunch()
	{
		return (PlayerPrefs.GetInt("firstlaunch", 0) == 0);
	}

	static public void	setFirstLaunch()
	{
		PlayerPrefs.SetInt("firstlaunch", 1);
	}
	
	/// <summary>
	/// Left-pads with zeros to two digits: 7 gives "00".Substring(0, 1) + "7" = "07"; above 99 the
	/// plain number is returned.
	/// </summary>
	static public string int2String00(int num)
	{
		if (num > 99)
			return (num.ToString());
		string nullium = "00";
		string test = num + string.Empty;
		return (nullium.Substring(0, nullium.Length - test.Length) + test);
	}
	static public string int2String000(int num)
	{
		if (num > 999)
			return (num.ToString());
		string nullium = "000";
		string test = num + string.Empty;
		return (nullium.Substring(0, nullium.Length - test.Length) + test);
	}
	static public string int2String0000(int num)
	{
		if (num > 9999)
			return (num.ToString());
		string nullium = "0000";
		string test = num + string.Empty;
		return (nullium.Substring(0, nullium.Length - test.Length) + test);
	}
	
	/// <summary>
	/// Returns the same list so calls can be chained.
	/// </summary>
	public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB) {
		T tmp = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = tmp;
		return list;
	}
	// input en seconde
	static public string FormatSeconds(float elapsed, bool withMilisec)
	{
		// Works in hundredths: 75.5 s gives 7550, so minutes 1, seconds 15, hundredths 50,
		// formatted "01:15.50".
		int    millisec = (int)(elapsed * 100);
		int    minutes = millisec / 6000;
		int    seconds = (millisec % 6000) / 100;
		int millisecs = millisec % 100;
		if (withMilisec) return (String.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, millisecs));
		return (String.Format("{0:00}:{1:00}", minutes, seconds));
	}
	
	static public T ToEnum<T>(this string value, bool ignoreCase = true)
	{
		return (T)Enum.Parse(typeof(T), value, ignoreCase);
	}
	
	static public IOrderedEnumerable<TEnum> Sort<TEnum>()
	{
		// Orders enum values by their names, not by their numeric values.
		return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().OrderBy((x) => x.ToString());
	}
	
	static public void shuffleMe<T>(this T[] tab) {
		for (int i = 0; i < tab.Length; i++) {
			// Fisher-Yates: the int Range excludes its maximum, so each position swaps with itself
			// or a later slot.
			int rand = UnityEngine.Random.Range(i, tab.Length);
			T tmp = tab[i];
			tab[i] = tab[rand];
			tab[rand] = tmp;
		}
	}
	
	static public void shuffleMe<T>(this List<T> tab) {
		for (int i = 0; i < tab.Count; i++) {
			int rand = UnityEngine.Random.Range(i, tab.Count);
			T tmp = tab[i];
			tab[i] = tab[rand];
			tab[rand] = tmp;
		}
	}
	
	/// <summary>
	/// Shuffles a copy; the input array keeps its order.
	/// </summary>
	static public T[] shuffleClone<T>(this T[] tab) {
		T[] result = new List<T>(tab).ToArray();
		shuffleMe<T>(result);
		return (result);
	}
	
	static public T[] CloneMe<T>(this T[] tab) {
		return (new List<T>(tab).ToArray());
	}
	
}
