// Stand-in for the Unity engine's player loop: scenes registered by the host as builders, the frame
// (Start, Update, coroutines and Invoke, tweens, LateUpdate, OnGUI, end of frame), messages sent by name
// through reflection, Instantiate's copy, Destroy and scene loads at the end of the frame. Not part of
// Unity's API: the host and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public const float FrameTime = 1f / 60f;

		internal class Invocation {
			public MonoBehaviour owner;
			public string methodName;
			public float at, rate;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<GameObject> built;
		static string pendingScene;
		internal static bool building;

		// Raised every frame after the scripts' Update: the tween stand-ins step here.
		public static event Action OnFrame;
		// Raised by Reset so stand-ins can clear their static state.
		public static event Action OnReset;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
		public static string CurrentScene { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) destroyNow(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			pendingScene = null;
			CurrentScene = null;
			building = false;
			Time.reset();
			Input.reset();
			PlayerPrefs.reset();
			Physics.reset();
			GUI.drawn.Clear();
			Debug.History.Clear();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.isQuitting = false;
			if (OnReset != null) OnReset();
		}

		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !keptOnLoad(go)) destroyNow(go);
			CurrentScene = name;
			built = new List<GameObject>();
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			List<GameObject> created = built;
			built = null;
			foreach (GameObject go in created)
				if (!go.isPrefab && !go.destroyed && go.activeInHierarchy) activate(go);
		}

		internal static void loadLater(string name) { pendingScene = name; }

		static bool keptOnLoad(GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.dontDestroy) return true;
			return false;
		}

		public static GameObject MakePrefab(GameObject go) {
			makePrefab(go);
			return go;
		}
		internal static void makePrefab(GameObject go) {
			foreach (GameObject g in go.transform.subtree()) {
				g.isPrefab = true;
				objects.Remove(g);
			}
		}

		internal static void register(GameObject go) {
			objects.Add(go);
			if (built != null) built.Add(go);
		}

		/// <summary>
		/// Each frame moves time by the fixed FrameTime, so every frame has the same length, unlike
		/// Unity, whose frame time varies with the machine. The seconds are rounded to a whole
		/// number of frames: for example, 0.1 s gives 6 frames.
		/// </summary>
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !Application.isQuitting; i++) Step();
		}

		public static void Step() {
			Time.advance(FrameTime);
			Physics.stepTriggers();
			// Scripts created during this frame get Start only on the next one, so one list serves the frame.
			List<Behaviour> all = behaviours();
			foreach (Behaviour b in all)
				if (!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					send(b, "Start", null, false);
				}
			callAll(all, "Update");
			resumeCoroutines(false);
			runInvokes();
			if (OnFrame != null) OnFrame();
			callAll(all, "LateUpdate");
			GUI.drawn.Clear();
			callAll(all, "OnGUI");
			resumeCoroutines(true);
			// Objects passed to Destroy during Update are removed only here, after LateUpdate and
			// OnGUI have already reached them. Unity removes destroyed objects before rendering,
			// so they get no OnGUI in that frame.
			endOfFrame();
			Input.endFrame();
			PlayerPrefs.saveIfDirty();
		}

		// Sends OnApplicationPause(paused) to every script, as a phone does when the app goes to the background.
		public static void Pause(bool paused) {
			foreach (Behaviour b in behaviours())
				if (b.gameObject.activeInHierarchy) send(b, "OnApplicationPause", paused, false);
		}

		static List<Behaviour> behaviours() {
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) list.Add((Behaviour)c);
			return list;
		}

		static void callAll(List<Behaviour> all, string message) {
			foreach (Behaviour b in all)
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) send(b, message, null, false);
		}

		internal static void awaken(Component c) {
			Behaviour b = c as Behaviour;
			if (!(c is MonoBehaviour) || b.awoken) {
				if (b != null && b.awoken && b.enabled && !b.enabledCalled) { b.enabledCalled = true; send(b, "OnEnable", null, false); }
				return;
			}
			b.awoken = true;
			send(b, "Awake", null, false);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.enabledCalled) {
				b.enabledCalled = true;
				send(b, "OnEnable", null, false);
			}
		}

		internal static void activate(GameObject go) {
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy) awaken(c);
		}

		internal static void deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				if (m.enabledCalled) { m.enabledCalled = false; send(m, "OnDisable", null, false); }
				stopCoroutines(m);
			}
		}

		internal static MethodInfo findMethod(Type type, string name) {
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache)) methodCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (cache.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			cache[name] = found;
			return found;
		}

		// Calls the named method of a script if it has one; an exception is printed and the game goes on.
		internal static bool send(Component c, string name, object arg, bool withArg) {
			MethodInfo m = findMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try {
				m.Invoke(c, ps.Length == 0 ? null : new object[] { withArg || arg != null ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}

		// Coroutines: wait kinds 0 = next frame, 1 = seconds, 2 = end of frame, 3 = another coroutine.
		internal static void resume(Coroutine co) {
			if (co.done) return;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) { finish(co); return; }
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.waitFor = null;
			if (y is WaitForSeconds) {
				co.waitKind = 1;
				co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			} else if (y is WaitForEndOfFrame) {
				co.waitKind = 2;
			} else if (y is IEnumerator) {
				y = co.owner.StartCoroutine((IEnumerator)y);
			}
			if (y is Coroutine && !((Coroutine)y).done) {
				co.waitKind = 3;
				co.waitFor = (Coroutine)y;
			} else if (!(y is WaitForSeconds) && !(y is WaitForEndOfFrame)) {
				co.waitKind = 0;
			}
		}

		internal static void finish(Coroutine co) {
			if (co.done) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in coroutines.ToArray())
				if (w.waitKind == 3 && w.waitFor == co) resume(w);
		}

		internal static void stopCoroutines(MonoBehaviour m) {
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == m) { co.done = true; coroutines.Remove(co); }
		}

		static void resumeCoroutines(bool endOfFrame) {
			int frame = Time.frameCount;
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				bool ready = endOfFrame ? co.waitKind == 2 && co.frame <= frame
					: (co.waitKind == 0 && co.frame < frame) || (co.waitKind == 1 && Time.time >= co.resumeAt && co.frame < frame);
				if (ready) resume(co);
			}
		}

		static void runInvokes() {
			foreach (Invocation inv in invokes.ToArray()) {
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.rate > 0) inv.at += inv.rate;
				else invokes.Remove(inv);
				if (!send(inv.owner, inv.methodName, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
			}
		}

		internal static void destroyLater(Object obj, float t) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void endOfFrame() {
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				if (d.Key.destroyed) continue;
				if (d.Key is GameObject) destroyNow((GameObject)d.Key);
				else if (d.Key is Component) destroyComponent((Component)d.Key);
				else d.Key.destroyed = true;
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static void destroyComponent(Component c) {
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				if (m.enabledCalled) { m.enabledCalled = false; send(m, "OnDisable", null, false); }
				if (m.awoken) send(m, "OnDestroy", null, false);
				stopCoroutines(m);
				invokes.RemoveAll(i => i.owner == m);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		static void destroyNow(GameObject go) {
			List<GameObject> all = new List<GameObject>(go.transform.subtree());
			foreach (GameObject g in all)
				if (g.activeInHierarchy && !g.isPrefab) deactivate(g);
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && m.awoken && !g.isPrefab) send(m, "OnDestroy", null, false);
					if (m != null) { stopCoroutines(m); invokes.RemoveAll(i => i.owner == m); }
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Instantiate: copies the hierarchy and points references inside it at the copies.
		internal static GameObject clone(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			GameObject copy = copyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) remap((Component)pair.Value, map);
			if (!building)
				foreach (GameObject g in copy.transform.subtree())
					if (g.activeInHierarchy) activate(g);
			return copy;
		}

		class RefEq : IEqualityComparer<Object> {
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.GetInstanceID(); }
		}

		static GameObject copyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeFlag = src.activeFlag;
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			for (int i = 1; i < src.components.Count; i++) {
				// MemberwiseClone copies every instance field, including private and
				// non-serialized ones, and the copy shares whatever references those fields hold.
				// Unity's Instantiate copies only serialized fields, so there a non-serialized
				// field of the copy starts from its initializer, while here it keeps the
				// original's value.
				Component c = (Component)cloneMethod.Invoke(src.components[i], null);
				c.destroyed = false;
				Behaviour b = c as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; b.enabledCalled = false; }
				go.addComponentRaw(c);
				c.afterClone();
				map[src.components[i]] = c;
			}
			foreach (Transform child in src.transform.children) copyTree(child.gameObject, t, map);
			return go;
		}

		static readonly MethodInfo cloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void remap(Component c, Dictionary<Object, Object> map) {
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Readonly fields are skipped, so the copy shares the original's objects
					// through them. Of the other fields, only arrays and generic lists get a fresh
					// instance below, so any other reference, such as a dictionary, also stays
					// shared. In Unity, a field that is not serialized gets its own new instance
					// from its initializer.
					if (f.IsInitOnly) continue;
					object v = f.GetValue(c);
					if (v is Object) {
						Object mapped;
						if (map.TryGetValue((Object)v, out mapped)) f.SetValue(c, mapped);
					} else if (v is Array) {
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) {
							Object e = a.GetValue(i) as Object, mapped;
							if (e != null && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i);
						}
						f.SetValue(c, a);
					} else if (v is IList && v.GetType().IsGenericType) {
						IList list = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) {
							Object mapped;
							list.Add(e is Object && map.TryGetValue((Object)e, out mapped) ? mapped : e);
						}
						f.SetValue(c, list);
					}
				}
		}
	}
}
