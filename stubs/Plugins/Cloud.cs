// Stand-in for the maker's cloud-save plugin: one block filled from the DataBehaviours, kept through AndroidPlugin.GameServices.AppState, synced back on load.
using System;
using System.Linq;
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public enum DataVersion { Current }

	public abstract class DataBehaviour : MonoBehaviour
	{
		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion);
		public abstract void register_onchange(Action onchange);
	}

	static Cloud i;
	public static Cloud I {
		get {
			if (i == null) i = PluginScript.Instance.GetComponent<Cloud>();
			return i;
		}
	}

	DataBehaviour[] datas = new DataBehaviour[0];
	bool syncing;

	void Start()
	{
		datas = FindObjectsOfType<DataBehaviour>();
		foreach (var d in datas) d.register_onchange(save);
		AndroidPlugin.GameServices.AppState.load(0);
	}

	int[] Lengths() { return Array.ConvertAll(datas, d => d.length()); }

	void save()
	{
		if (syncing) return;
		int[] l = Lengths();
		byte[] block = new byte[l.Sum()];
		for (int k = 0, start = 0; k < datas.Length; start += l[k++])
			datas[k].fill(block, start);
		AndroidPlugin.GameServices.AppState.updateImmediate(0, block);
	}

	void sync(byte[] data)
	{
		int[] l = Lengths();
		if (data == null || data.Length < l.Sum()) return;
		syncing = true;
		for (int k = 0, start = 0; k < datas.Length; start += l[k++])
			datas[k].sync(data, start, l[k], DataVersion.Current);
		syncing = false;
	}

	public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		if (statusCode == 0) sync(data);
	}

	public void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
		sync(serverData);
	}
}
