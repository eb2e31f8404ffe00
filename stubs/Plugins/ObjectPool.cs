// Stand-in for the object pool plug-in: the global ObjectPool (CreatePool, Spawn) and the
// ObjectPoolExtensions the scripts call on prefabs and spawned objects. Spawn hands out a copy of the
// prefab that was given back earlier (the oldest first) or makes a new one, puts it in place and
// switches it on; Recycle switches the copy off and keeps it for the next Spawn (an object that no
// pool handed out is destroyed). The pool lives on a scene object, so a new scene starts with empty
// pools, as in Unity.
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
	static ObjectPool scenePool;

	// The copies given back, switched off, by prefab.
	Dictionary<GameObject, Queue<GameObject>> idle = new Dictionary<GameObject, Queue<GameObject>>();
	// The copies out in the scene, with the prefab each was made from.
	Dictionary<GameObject, GameObject> handedOut = new Dictionary<GameObject, GameObject>();

	static ObjectPool pool()
	{
		if (scenePool == null)
			scenePool = new GameObject("ObjectPool").AddComponent<ObjectPool>();
		return scenePool;
	}

	// The copies are made when Spawn first needs them, so initialPoolSize sets no count here.
	public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
	{
		if (!pool().idle.ContainsKey(prefab.gameObject))
			pool().idle.Add(prefab.gameObject, new Queue<GameObject>());
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		return spawn(prefab.gameObject, position, Quaternion.identity).GetComponent<T>();
	}

	internal static GameObject spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Queue<GameObject> copies;
		if (!pool().idle.TryGetValue(prefab, out copies))
			return (GameObject)Object.Instantiate(prefab, position, rotation);
		GameObject copy;
		if (copies.Count > 0)
		{
			copy = copies.Dequeue();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
		}
		else
			copy = (GameObject)Object.Instantiate(prefab, position, rotation);
		pool().handedOut.Add(copy, prefab);
		return copy;
	}

	internal static void recycle(GameObject copy)
	{
		GameObject prefab;
		if (scenePool == null || !scenePool.handedOut.TryGetValue(copy, out prefab))
		{
			Object.Destroy(copy);
			return;
		}
		scenePool.handedOut.Remove(copy);
		scenePool.idle[prefab].Enqueue(copy);
		copy.SetActive(false);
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
		return ObjectPool.spawn(prefab.gameObject, position, rotation).GetComponent<T>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return ObjectPool.Spawn(prefab, position);
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		ObjectPool.recycle(obj.gameObject);
	}
}
