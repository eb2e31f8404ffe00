// Stand-in for the LeanTween plug-in: LeanTween, LTDescr and LeanTweenType with the calls the
// scripts make. The tweens are real: they step on Engine.OnFrame (after the scripts' Update) by
// Time.deltaTime, or by Time.unscaledDeltaTime with setUseEstimatedTime(true), and do ease, delay,
// repeat, ping-pong loops, onComplete (after the tween is removed) and cancel. A tween whose object
// was destroyed stops without onComplete. Engine.OnReset drops all tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

// The eases the scripts name; a tween without one is linear.
public enum LeanTweenType
{
	easeInSine, easeInOutCirc, easeOutBack
}

public class LTDescr
{
	internal enum Kind { Move, MoveX, MoveY, MoveZ, MoveLocal, MoveLocalY, Scale, RotateX, RotateY, Value }

	internal GameObject gameObject;
	internal Kind kind;
	internal float seconds;
	// One-axis tweens keep their value in x.
	internal Vector3 start, end;
	internal Action<float, object> onValue;
	internal bool unscaled;

	float wait;
	float run;
	bool begun;
	bool back;
	bool pingPong;
	int plays = 1;
	object valueParam;
	Action onComplete;
	Func<float, float> ease = t => t;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = TweenEasing.get(easeType.ToString());
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		wait = delay;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		unscaled = useEstimatedTime;
		return this;
	}

	/// <summary>repeat is how many times the tween plays in all; a negative count plays forever.</summary>
	public LTDescr setRepeat(int repeat)
	{
		plays = repeat;
		return this;
	}

	// Each play starts again from the start, as every tween here does; the count is setRepeat's.
	public LTDescr setLoopClamp()
	{
		return this;
	}

	// Plays forever, each way in turn.
	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		plays = -1;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnUpdateParam(object onUpdateParam)
	{
		valueParam = onUpdateParam;
		return this;
	}

	/// <summary>Moves the tween on by dt; true when it has ended.</summary>
	internal bool step(float dt)
	{
		if (wait > 0f)
		{
			wait -= dt;
			return false;
		}
		if (!begun)
			begin();
		run = Mathf.Min(run + dt, seconds);
		float part = seconds > 0f ? run / seconds : 1f;
		show(ease(back ? 1f - part : part));
		if (run < seconds)
			return false;
		if (plays > 0)
			plays--;
		if (plays == 0)
			return true;
		run = 0f;
		back = pingPong && !back;
		return false;
	}

	// The tween starts from where the object is when its delay is over.
	void begin()
	{
		begun = true;
		Transform t = gameObject.transform;
		switch (kind)
		{
			case Kind.Move: start = t.position; break;
			case Kind.MoveX: start.x = t.position.x; break;
			case Kind.MoveY: start.x = t.position.y; break;
			case Kind.MoveZ: start.x = t.position.z; break;
			case Kind.MoveLocal: start = t.localPosition; break;
			case Kind.MoveLocalY: start.x = t.localPosition.y; break;
			case Kind.Scale: start = t.localScale; break;
			case Kind.RotateX: start.x = t.eulerAngles.x; end.x = shortWay(start.x, end.x); break;
			case Kind.RotateY: start.x = t.eulerAngles.y; end.x = shortWay(start.x, end.x); break;
		}
	}

	// A target angle within one turn is reached by the shorter way round (the sharks' turns); a
	// target of a whole turn or more is a spin and is kept as given (the copter's fall).
	static float shortWay(float from, float to)
	{
		if (Mathf.Abs(to) >= 360f)
			return to;
		float turn = (to - from) % 360f;
		if (turn > 180f)
			turn -= 360f;
		else if (turn < -180f)
			turn += 360f;
		return from + turn;
	}

	// e is how far along the tween is, after the ease (0 at the start, 1 at the end).
	void show(float e)
	{
		Vector3 v = start + (end - start) * e;
		Transform t = gameObject.transform;
		Vector3 p = t.position, l = t.localPosition, r = t.eulerAngles;
		switch (kind)
		{
			case Kind.Move: t.position = v; break;
			case Kind.MoveX: t.position = new Vector3(v.x, p.y, p.z); break;
			case Kind.MoveY: t.position = new Vector3(p.x, v.x, p.z); break;
			case Kind.MoveZ: t.position = new Vector3(p.x, p.y, v.x); break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.MoveLocalY: t.localPosition = new Vector3(l.x, v.x, l.z); break;
			case Kind.Scale: t.localScale = v; break;
			case Kind.RotateX: t.eulerAngles = new Vector3(v.x, r.y, r.z); break;
			case Kind.RotateY: t.eulerAngles = new Vector3(r.x, v.x, r.z); break;
			case Kind.Value: onValue(v.x, valueParam); break;
		}
	}

	internal void complete()
	{
		if (onComplete != null)
			onComplete();
	}
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		Engine.OnFrame += update;
		Engine.OnReset += reset;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.Kind.Move, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveZ(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.MoveZ, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.Kind.Scale, to, time); }
	public static LTDescr rotateX(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.RotateX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.Kind.RotateY, new Vector3(to, 0f, 0f), time); }

	public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = add(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
		d.start = new Vector3(from, 0f, 0f);
		d.onValue = callOnUpdate;
		return d;
	}

	/// <summary>Stops the object's tweens where they are; their onComplete is not called.</summary>
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => (object)d.gameObject == (object)gameObject);
	}

	static LTDescr add(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
	{
		LTDescr d = new LTDescr();
		d.gameObject = gameObject;
		d.kind = kind;
		d.end = to;
		d.seconds = time;
		tweens.Add(d);
		return d;
	}

	// Tweens added while this frame's tweens step (from an onComplete) start on the next frame.
	static void update()
	{
		if (tweens.Count == 0)
			return;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!tweens.Contains(d))
				continue;
			if (d.gameObject == null)
			{
				tweens.Remove(d);
				continue;
			}
			bool ended;
			try
			{
				ended = d.step(d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				tweens.Remove(d);
				continue;
			}
			if (!ended)
				continue;
			tweens.Remove(d);
			try
			{
				d.complete();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	static void reset()
	{
		tweens.Clear();
	}
}
