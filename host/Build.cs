// Helpers that the scene builders use to put objects together the way a scene file holds them.
using System;
using System.Reflection;
using UnityEngine;

public static class Build
{
	public static GameObject obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	public static GameObject at(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static T add<T>(string name, GameObject parent = null) where T : Component
	{
		return obj(name, parent).AddComponent<T>();
	}

	public static TextMesh text(string name, GameObject parent, string initial = "")
	{
		TextMesh t = add<TextMesh>(name, parent);
		t.text = initial;
		return t;
	}

	// A tk2d button with its collider; target and method give the inspector's SendMessage wiring.
	public static tk2dUIItem button(string name, GameObject parent, GameObject target = null, string onClick = null)
	{
		GameObject go = obj(name, parent);
		go.AddComponent<BoxCollider>();
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = onClick ?? "";
		return item;
	}

	public static BoxCollider box(GameObject go, float size, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(size, size, size);
		b.isTrigger = trigger;
		return b;
	}

	// Fills the script's unassigned public fields that a job only switches on or off, writes text to or
	// taps with blank children named after the field (blank art).
	public static T fill<T>(T script) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) as UnityEngine.Object != null)
				continue;
			Type t = f.FieldType;
			object v = null;
			if (t == typeof(GameObject))
				v = obj(f.Name, script.gameObject);
			else if (t == typeof(Transform))
				v = obj(f.Name, script.gameObject).transform;
			else if (t == typeof(TextMesh))
				v = text(f.Name, script.gameObject);
			else if (t == typeof(tk2dUIItem))
				v = button(f.Name, script.gameObject);
			else if (t == typeof(Texture2D) || t == typeof(Texture))
				v = new Texture2D(1, 1) { name = f.Name };
			else if (t == typeof(AudioSource) || t == typeof(Animator) || t == typeof(tk2dSprite) || t == typeof(Renderer) || t == typeof(ParticleSystem))
				v = obj(f.Name, script.gameObject).AddComponent(t);
			if (v != null)
				f.SetValue(script, v);
		}
		return script;
	}
}
