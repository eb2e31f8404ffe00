// Stand-in for the LeanTween plug-in: LeanTween, LTDescr and LeanTweenType with the calls the
// scripts make. The tweens are real: they step on Engine.OnFrame (after the scripts' Update) by
// Time.deltaTime, or by Time.unscaledDeltaTime with setUseEstimatedTime(true), and do ease, delay,
// repeat, clamp and ping-pong loops, onComplete (after the tween is removed) and cancel. A tween
// whose object was destroyed stops without onComplete. Engine.OnReset drops all tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
	easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
	easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
	easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce,
	easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
	easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
	internal enum TweenAction { MOVE, MOVE_X, MOVE_Y, MOVE_Z, MOVE_LOCAL, MOVE_LOCAL_Y, SCALE, ROTATE_X, ROTATE_Y, VALUE }

	public GameObject gameObject;
	public float time;
	public float delay;
	public float passed;
	public float direction = 1f;
	public int loopCount;
	public LeanTweenType loopType = LeanTweenType.once;
	public LeanTweenType tweenType = LeanTweenType.linear;
	public bool useEstimatedTime;
	public Vector3 from, to;
	public object onUpdateParam;

	internal TweenAction type;
	internal bool hasInitialized;
	internal Action onComplete;
	internal Action<float, object> onUpdateFloatObject;
	Func<float, float> ease = TweenEasing.get("linear");

	public LTDescr setEase(LeanTweenType easeType)
	{
		tweenType = easeType;
		ease = TweenEasing.get(easeType.ToString());
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	/// <summary>repeat is how many times the tween plays in all; a negative count plays forever.</summary>
	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if (loopType == LeanTweenType.once && (repeat > 1 || repeat < 0))
			loopType = LeanTweenType.clamp;
		return this;
	}

	public LTDescr setLoopClamp()
	{
		loopType = LeanTweenType.clamp;
		if (loopCount == 0)
			loopCount = -1;
		return this;
	}

	// Plays forever, each way in turn.
	public LTDescr setLoopPingPong()
	{
		loopType = LeanTweenType.pingPong;
		loopCount = -1;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnUpdateParam(object onUpdateParam)
	{
		this.onUpdateParam = onUpdateParam;
		return this;
	}

	/// <summary>Moves the tween on by dt; true when it has ended.</summary>
	internal bool step(float dt)
	{
		if (delay > 0f)
		{
			delay -= dt;
			return false;
		}
		if (!hasInitialized)
			init();
		passed += dt * direction;
		bool ended = false;
		if (direction > 0f && passed >= time)
		{
			passed = time;
			ended = true;
		}
		else if (direction < 0f && passed <= 0f)
		{
			passed = 0f;
			ended = true;
		}
		apply(time <= 0f ? 1f : passed / time);
		if (!ended)
			return false;
		if (loopType == LeanTweenType.once || loopCount == 1)
			return true;
		if (loopCount > 1)
			loopCount--;
		if (loopType == LeanTweenType.pingPong)
			direction = -direction;
		else
			passed = 0f;
		return false;
	}

	void init()
	{
		hasInitialized = true;
		Transform t = gameObject.transform;
		switch (type)
		{
			case TweenAction.MOVE: from = t.position; break;
			case TweenAction.MOVE_X: from.x = t.position.x; break;
			case TweenAction.MOVE_Y: from.x = t.position.y; break;
			case TweenAction.MOVE_Z: from.x = t.position.z; break;
			case TweenAction.MOVE_LOCAL: from = t.localPosition; break;
			case TweenAction.MOVE_LOCAL_Y: from.x = t.localPosition.y; break;
			case TweenAction.SCALE: from = t.localScale; break;
			case TweenAction.ROTATE_X: from.x = t.eulerAngles.x; to.x = LeanTween.closestRot(from.x, to.x); break;
			case TweenAction.ROTATE_Y: from.x = t.eulerAngles.y; to.x = LeanTween.closestRot(from.x, to.x); break;
		}
	}

	void apply(float ratio)
	{
		float e = ease(ratio);
		float val = from.x + (to.x - from.x) * e;
		Vector3 v = new Vector3(val, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		Transform t = gameObject.transform;
		switch (type)
		{
			case TweenAction.MOVE: t.position = v; break;
			case TweenAction.MOVE_X: t.position = new Vector3(val, t.position.y, t.position.z); break;
			case TweenAction.MOVE_Y: t.position = new Vector3(t.position.x, val, t.position.z); break;
			case TweenAction.MOVE_Z: t.position = new Vector3(t.position.x, t.position.y, val); break;
			case TweenAction.MOVE_LOCAL: t.localPosition = v; break;
			case TweenAction.MOVE_LOCAL_Y: t.localPosition = new Vector3(t.localPosition.x, val, t.localPosition.z); break;
			case TweenAction.SCALE: t.localScale = v; break;
			case TweenAction.ROTATE_X: t.eulerAngles = new Vector3(val, t.eulerAngles.y, t.eulerAngles.z); break;
			case TweenAction.ROTATE_Y: t.eulerAngles = new Vector3(t.eulerAngles.x, val, t.eulerAngles.z); break;
		}
		if (onUpdateFloatObject != null)
			onUpdateFloatObject(val, onUpdateParam);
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

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE_X, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE_Y, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveZ(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE_Z, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE_LOCAL, to, time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.MOVE_LOCAL_Y, new Vector3(to, 0f, 0f), time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return add(gameObject, LTDescr.TweenAction.SCALE, to, time); }
	public static LTDescr rotateX(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.ROTATE_X, new Vector3(to, 0f, 0f), time); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return add(gameObject, LTDescr.TweenAction.ROTATE_Y, new Vector3(to, 0f, 0f), time); }

	public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = add(gameObject, LTDescr.TweenAction.VALUE, new Vector3(to, 0f, 0f), time);
		d.from = new Vector3(from, 0f, 0f);
		d.onUpdateFloatObject = callOnUpdate;
		return d;
	}

	/// <summary>Stops the object's tweens where they are; their onComplete is not called.</summary>
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(d => (object)d.gameObject == (object)gameObject);
	}

	/// <summary>The angle equal to to (mod 360) that lies nearest from, so a rotation takes the short way.</summary>
	internal static float closestRot(float from, float to)
	{
		float minusWhole = 0f - (360f - to);
		float plusWhole = 360f + to;
		float toDiffAbs = Mathf.Abs(to - from);
		float minusDiff = Mathf.Abs(minusWhole - from);
		float plusDiff = Mathf.Abs(plusWhole - from);
		if (toDiffAbs < minusDiff && toDiffAbs < plusDiff)
			return to;
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}

	static LTDescr add(GameObject gameObject, LTDescr.TweenAction type, Vector3 to, float time)
	{
		LTDescr d = new LTDescr();
		d.gameObject = gameObject;
		d.type = type;
		d.to = to;
		d.time = time;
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
				ended = d.step(d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime);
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
