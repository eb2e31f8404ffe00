// Stand-in for the object pool plug-in: the global ObjectPool (CreatePool, Spawn, Recycle) and the
// ObjectPoolExtensions the scripts call on prefabs and spawned objects. Spawn reuses a recycled
// (inactive) copy of the prefab or instantiates a new one, places it and switches it on; Recycle
// switches it off and keeps it for the next Spawn (an object that no pool spawned is destroyed).
// The pool lives on a scene object, so a new scene starts with empty pools, as in Unity.
using System.Collections.Generic;
using UnityEngine;

namespace P31.ObjectPool
{
	/// <summary>The plug-in's namespace (BaseSharkScript imports it); the pool classes are global.</summary>
	public static class PoolNamespace
	{
	}
}

public sealed class ObjectPool : MonoBehaviour
{
	static ObjectPool _instance;

	Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
	Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

	public static ObjectPool instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
			return _instance;
		}
	}

	public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
	{
		CreatePool(prefab.gameObject, initialPoolSize);
	}

	public static void CreatePool(GameObject prefab, int initialPoolSize)
	{
		if (prefab == null || instance.pooledObjects.ContainsKey(prefab))
			return;
		List<GameObject> list = new List<GameObject>();
		instance.pooledObjects.Add(prefab, list);
		if (initialPoolSize <= 0)
			return;
		// The copies are made from the prefab switched off, so they wait inactive (no Awake yet).
		bool active = prefab.activeSelf;
		prefab.SetActive(false);
		while (list.Count < initialPoolSize)
		{
			GameObject obj = (GameObject)Object.Instantiate(prefab);
			obj.transform.parent = instance.transform;
			list.Add(obj);
		}
		prefab.SetActive(active);
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		return Spawn(prefab.gameObject, null, position, Quaternion.identity).GetComponent<T>();
	}

	public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
	{
		List<GameObject> list;
		if (!instance.pooledObjects.TryGetValue(prefab, out list))
			return place((GameObject)Object.Instantiate(prefab, position, rotation), parent, position, rotation);
		GameObject obj = null;
		while (obj == null && list.Count > 0)
		{
			obj = list[0];
			list.RemoveAt(0);
		}
		if (obj != null)
		{
			place(obj, parent, position, rotation);
			obj.SetActive(true);
		}
		else
			obj = place((GameObject)Object.Instantiate(prefab, position, rotation), parent, position, rotation);
		instance.spawnedObjects.Add(obj, prefab);
		return obj;
	}

	static GameObject place(GameObject obj, Transform parent, Vector3 position, Quaternion rotation)
	{
		Transform trans = obj.transform;
		trans.parent = parent;
		trans.localPosition = position;
		trans.localRotation = rotation;
		return obj;
	}

	public static void Recycle(GameObject obj)
	{
		GameObject prefab;
		if (_instance != null && _instance.spawnedObjects.TryGetValue(obj, out prefab))
		{
			_instance.spawnedObjects.Remove(obj);
			_instance.pooledObjects[prefab].Add(obj);
			obj.transform.parent = _instance.transform;
			obj.SetActive(false);
		}
		else
			Object.Destroy(obj);
	}

}

public static class ObjectPoolExtensions
{
	public static void CreatePool<T>(this T prefab) where T : Component
	{
		ObjectPool.CreatePool(prefab, 0);
	}

	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return ObjectPool.Spawn(prefab.gameObject, null, position, rotation).GetComponent<T>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return ObjectPool.Spawn(prefab, position);
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		ObjectPool.Recycle(obj.gameObject);
	}
}
