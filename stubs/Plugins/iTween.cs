// Stand-in for the iTween plug-in: MoveTo, ScaleTo, RotateTo, LookTo, ShakePosition, ShakeRotation
// (short forms and Hashtable args), Hash and Stop. The tweens are real: they step on Engine.OnFrame
// by Time.deltaTime ("ignoretimescale": Time.unscaledDeltaTime) while their object is active, and
// do "delay", "easetype" (default easeOutExpo), "looptype" (none, loop, pingPong), "islocal" and
// "oncomplete" + "oncompletetarget" + "oncompleteparams" (SendMessage, after every loop as in
// iTween). A new tween of a kind replaces the object's running one of that kind; a tween whose
// object was destroyed stops. Engine.OnReset drops all tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, bounce,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		elastic, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	static List<iTween> tweens = new List<iTween>();

	static iTween()
	{
		Engine.OnFrame += update;
		Engine.OnReset += reset;
	}

	public GameObject gameObject;
	public string type;
	public float time = 1f, delay;
	public LoopType loopType = LoopType.none;
	public bool isLocal, ignoreTimeScale;
	Hashtable args;
	Func<float, float> ease;
	bool started;
	float passed, direction = 1f;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
			table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { launch(target, "rotate", args); }
	public static void LookTo(GameObject target, Vector3 looktarget, float time) { LookTo(target, Hash("looktarget", looktarget, "time", time)); }
	public static void LookTo(GameObject target, Hashtable args) { launch(target, "look", args); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { launch(target, "shakeposition", args); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { ShakeRotation(target, Hash("amount", amount, "time", time)); }
	public static void ShakeRotation(GameObject target, Hashtable args) { launch(target, "shakerotation", args); }

	/// <summary>Stops every tween of target where it is.</summary>
	public static void Stop(GameObject target)
	{
		tweens.RemoveAll(t => (object)t.gameObject == (object)target);
	}

	public static void Stop()
	{
		tweens.Clear();
	}

	public static int Count(GameObject target)
	{
		return tweens.FindAll(t => (object)t.gameObject == (object)target).Count;
	}

	static void launch(GameObject target, string type, Hashtable args)
	{
		if (target == null)
			return;
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
			clean[e.Key.ToString().ToLower()] = e.Value;
		iTween t = new iTween();
		t.gameObject = target;
		t.type = type;
		t.args = clean;
		if (clean.Contains("time")) t.time = toFloat(clean["time"]);
		if (clean.Contains("delay")) t.delay = toFloat(clean["delay"]);
		if (clean.Contains("islocal")) t.isLocal = (bool)clean["islocal"];
		if (clean.Contains("ignoretimescale")) t.ignoreTimeScale = (bool)clean["ignoretimescale"];
		if (clean.Contains("looptype"))
			t.loopType = clean["looptype"] is LoopType ? (LoopType)clean["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), clean["looptype"].ToString(), true);
		string ease = type.StartsWith("shake") ? "linear" : EaseType.easeOutExpo.ToString();
		if (clean.Contains("easetype"))
			ease = clean["easetype"].ToString();
		t.ease = TweenEasing.get(ease);
		tweens.RemoveAll(o => (object)o.gameObject == (object)target && o.type == type);
		tweens.Add(t);
	}

	static float toFloat(object o)
	{
		return Convert.ToSingle(o);
	}

	Vector3 argVector(string key, Vector3 current)
	{
		Vector3 v = current;
		if (args.Contains(key))
		{
			object o = args[key];
			v = o is Transform ? (key == "rotation" ? ((Transform)o).eulerAngles : key == "scale" ? ((Transform)o).localScale : ((Transform)o).position) : (Vector3)o;
		}
		if (args.Contains("x")) v.x = toFloat(args["x"]);
		if (args.Contains("y")) v.y = toFloat(args["y"]);
		if (args.Contains("z")) v.z = toFloat(args["z"]);
		return v;
	}

	// The start and end values, taken when the delay is over, as iTween does.
	void begin()
	{
		started = true;
		Transform tr = gameObject.transform;
		switch (type)
		{
			case "move":
				from = isLocal ? tr.localPosition : tr.position;
				to = argVector("position", from);
				break;
			case "scale":
				from = tr.localScale;
				to = argVector("scale", from);
				break;
			case "rotate":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = argVector("rotation", from);
				to = new Vector3(clerp(from.x, to.x, 1f), clerp(from.y, to.y, 1f), clerp(from.z, to.z, 1f));
				break;
			case "look":
				from = tr.eulerAngles;
				object target = args["looktarget"];
				Vector3 point = target is Transform ? ((Transform)target).position : (Vector3)target;
				to = Quaternion.LookRotation(point - tr.position).eulerAngles;
				to = new Vector3(clerp(from.x, to.x, 1f), clerp(from.y, to.y, 1f), clerp(from.z, to.z, 1f));
				break;
			case "shakeposition":
				from = isLocal ? tr.localPosition : tr.position;
				to = argVector("amount", Vector3.zero);
				break;
			case "shakerotation":
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = argVector("amount", Vector3.zero);
				break;
		}
	}

	void apply(float percentage)
	{
		Transform tr = gameObject.transform;
		float e = ease(percentage);
		Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		if (type == "shakeposition" || type == "shakerotation")
		{
			float d = percentage >= 1f ? 0f : 1f - percentage;
			v = from;
			if (d > 0f)
				v += new Vector3(UnityEngine.Random.Range(-to.x * d, to.x * d), UnityEngine.Random.Range(-to.y * d, to.y * d), UnityEngine.Random.Range(-to.z * d, to.z * d));
		}
		switch (type)
		{
			case "move":
			case "shakeposition":
				if (isLocal) tr.localPosition = v; else tr.position = v;
				break;
			case "scale":
				tr.localScale = v;
				break;
			case "rotate":
			case "look":
			case "shakerotation":
				if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
				break;
		}
	}

	/// <summary>Moves the tween on by dt; true when it has ended.</summary>
	bool step(float dt)
	{
		if (delay > 0f)
		{
			delay -= dt;
			return false;
		}
		if (!started)
			begin();
		passed += dt * direction;
		bool loopEnded = false;
		if (direction > 0f && passed >= time)
		{
			passed = time;
			loopEnded = true;
		}
		else if (direction < 0f && passed <= 0f)
		{
			passed = 0f;
			loopEnded = true;
		}
		apply(time <= 0f ? 1f : passed / time);
		if (!loopEnded)
			return false;
		if (loopType == LoopType.pingPong)
			direction = -direction;
		else if (loopType == LoopType.loop)
			passed = 0f;
		return true;
	}

	void callOnComplete()
	{
		if (!args.Contains("oncomplete"))
			return;
		GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (target == null)
			return;
		if (args.Contains("oncompleteparams"))
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	static float clerp(float start, float end, float value)
	{
		float half = 180f;
		if (end - start < -half)
			return start + (360f - start + end) * value;
		if (end - start > half)
			return start - (360f - end + start) * value;
		return start + (end - start) * value;
	}

	// A tween's object switched off pauses it, as the iTween component on it stops updating.
	static void update()
	{
		if (tweens.Count == 0)
			return;
		foreach (iTween t in tweens.ToArray())
		{
			if (!tweens.Contains(t))
				continue;
			if (t.gameObject == null)
			{
				tweens.Remove(t);
				continue;
			}
			if (!t.gameObject.activeInHierarchy)
				continue;
			try
			{
				if (!t.step(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
					continue;
				if (t.loopType == LoopType.none)
					tweens.Remove(t);
				t.callOnComplete();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				tweens.Remove(t);
			}
		}
	}

	static void reset()
	{
		tweens.Clear();
	}
}
