// Stand-in for the third-party assets the scripts use: the FastPool pool manager, the CShake camera shake, and the DoNotSerialize attribute.
using System;
using UnityEngine;

public static class FastPoolManager
{
	// No caller passes false, and a pool holds only its prefab: each call hands a new one.
	public static FastPool GetPool(Component prefab, bool createIfNotExists = true) { return new FastPool(prefab.gameObject); }
	public static FastPool GetPool(GameObject prefab, bool createIfNotExists = true) { return new FastPool(prefab); }
}

public class FastPool
{
	GameObject prefab;

	public FastPool(GameObject prefab)
	{
		this.prefab = prefab;
	}

	public GameObject FastInstantiate(Transform parent = null)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, parent);
		go.SetActive(true);
		return go;
	}

	public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent = null)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation, parent);
		go.SetActive(true);
		return go;
	}
}

namespace Thinksquirrel.CShake
{
	public class CameraShake : MonoBehaviour
	{
		public enum ShakeType { CameraMatrix }

		public void Shake(ShakeType shakeType, int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float uiShakeModifier, bool multiplyByTimeScale)
		{
		}
	}
}

[AttributeUsage(AttributeTargets.Field)]
public class DoNotSerializeAttribute : Attribute
{
}
