/*
 * Generic singleton for components. Instance finds an existing T or creates a hidden one. Awake
 * keeps the first instance across scenes and destroys any later duplicate.
 */
using UnityEngine;
public class SingeltonBase<T> : MonoBehaviour where T : Component
{
	private static T _instance;
	public static T Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if(_instance == null)
				{
					_instance = new GameObject{hideFlags =HideFlags.HideAndDontSave}.AddComponent(typeof(T)) as T;
				}
			}
			return _instance;
		}
	}
	
	public virtual void Awake()
	{	
		DontDestroyOnLoad(gameObject);
		if(_instance == null)
		{
			_instance = this as T;
		}
		else if(_instance != this)
		{
			Destroy(gameObject);
		}		
	}
}
