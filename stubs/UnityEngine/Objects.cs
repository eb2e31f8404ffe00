// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour with Unity's null semantics for destroyed objects, find by name and tag, SendMessage,
// Instantiate (deep copy of a prefab's hierarchy), Destroy, coroutines and Invoke. The frame loop that
// sends the messages is in Engine.cs. Only the members the game, the stand-ins and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class Object {
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objectName = "";
		/// <summary>
		/// Nothing in this stub reads hideFlags, so LoadScene still destroys an object set to
		/// HideAndDontSave. In Unity, the DontSave flags keep such an object through a scene load.
		/// </summary>
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return id; }

		static bool isNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (isNull(obj)) return;
			// This stub queues any live object for destruction, Transforms included. Unity refuses
			// to destroy a Transform component and logs an error instead.
			Engine.destroyLater(obj, t);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			// The flag is set on any GameObject, whether it is a root or a child, without a
			// warning. Unity works only on root objects and warns for a child. Here a flagged
			// child still dies with its unflagged root on LoadScene, because destroying the root
			// takes its whole subtree.
			if (go != null) go.dontDestroy = true;
		}

		public static Object Instantiate(Object original) {
			if (original is GameObject) return Engine.clone((GameObject)original);
			Component c = (Component)original;
			GameObject copy = Engine.clone(c.gameObject);
			return copy.components[c.gameObject.components.IndexOf(c)];
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool dontDestroy;
		internal bool isPrefab;
		/// <summary>
		/// The tag is a plain field that accepts any string. Unity throws when a script sets a tag
		/// that is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			addComponentRaw(new Transform());
			Engine.register(this);
		}

		internal T addComponentRaw<T>(T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy {
			get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == activeFlag) return;
			if (isPrefab || destroyed) { activeFlag = value; return; }
			List<GameObject> before = new List<GameObject>();
			foreach (GameObject g in transform.subtree()) if (g.activeInHierarchy) before.Add(g);
			activeFlag = value;
			if (value) {
				foreach (GameObject g in transform.subtree()) if (g.activeInHierarchy && !before.Contains(g)) Engine.activate(g);
			} else {
				foreach (GameObject g in before) Engine.deactivate(g);
			}
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			addComponentRaw(c);
			if (!isPrefab && !Engine.building && activeInHierarchy) Engine.awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && Engine.send(c, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Objects) {
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that nothing carries, defined or not, gives null here, and an empty array from
		/// FindGameObjectsWithTag. Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.Objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.Objects) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Called on a fresh copy made by Instantiate, so state objects are not shared with the prefab.
		internal virtual void afterClone() { }
	}

	public class Behaviour : Component {
		bool enabledFlag = true;
		internal bool awoken, started, enabledCalled;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (!awoken || gameObject.isPrefab || !gameObject.activeInHierarchy) return;
				if (value && !enabledCalled) { enabledCalled = true; Engine.send(this, "OnEnable", null, false); }
				else if (!value && enabledCalled) { enabledCalled = false; Engine.send(this, "OnDisable", null, false); }
			}
		}
	}

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<GameObject> subtree() {
			yield return gameObject;
			foreach (Transform c in children.ToArray())
				foreach (GameObject g in c.subtree()) yield return g;
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) {
				p.children.Add(this);
				if (p.gameObject.isPrefab) Engine.makePrefab(gameObject);
			}
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string n) {
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 r = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentT == null ? r : parentT.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
		}
		static float div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		// What the routine waits for: null (next frame), a WaitForSeconds time, end of frame or a Coroutine.
		internal int waitKind;
		internal float resumeAt;
		internal int frame;
		internal Coroutine waitFor;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return startCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Engine.findMethod(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return startCoroutine(routine, methodName);
		}
		Coroutine startCoroutine(IEnumerator routine, string methodName) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, owner = this, methodName = methodName };
			Engine.coroutines.Add(co);
			Engine.resume(co);
			return co;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (co.owner == this && co.methodName == methodName) Engine.finish(co);
		}
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (co.owner == this && co.routine == routine) Engine.finish(co);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.finish(routine); }
		public void StopAllCoroutines() { Engine.stopCoroutines(this); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, at = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, at = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }
	}
}
