// Stand-in for the iTween plug-in: the two calls the scripts make, LookTo (turns the object to face a
// point, fast at first and slowing down) and ShakeRotation (shakes its rotation by up to amount degrees, dying away). The
// tweens are real: they step on Engine.OnFrame by Time.deltaTime while their object is active. A new
// tween of a kind replaces the object's running one of that kind; a tween whose object was destroyed
// stops. Engine.OnReset drops all tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	static List<iTween> tweens = new List<iTween>();

	static iTween()
	{
		Engine.OnFrame += update;
		Engine.OnReset += () => tweens.Clear();
	}

	GameObject gameObject;
	bool shake;
	float time, passed;
	Vector3 from, to;

	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		Vector3 from = target.transform.eulerAngles;
		Vector3 to = Quaternion.LookRotation(looktarget - target.transform.position).eulerAngles;
		launch(target, false, time, from, new Vector3(nearestWay(from.x, to.x), nearestWay(from.y, to.y), nearestWay(from.z, to.z)));
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		launch(target, true, time, target.transform.eulerAngles, amount);
	}

	static void launch(GameObject target, bool shake, float time, Vector3 from, Vector3 to)
	{
		tweens.RemoveAll(o => (object)o.gameObject == (object)target && o.shake == shake);
		tweens.Add(new iTween { gameObject = target, shake = shake, time = time, from = from, to = to });
	}

	// The nearest way round from start to end.
	static float nearestWay(float start, float end)
	{
		if (end - start < -180f)
			return end + 360f;
		if (end - start > 180f)
			return end - 360f;
		return end;
	}

	// True when the tween has ended.
	bool step(float dt)
	{
		passed = Math.Min(passed + dt, time);
		float p = time <= 0f ? 1f : passed / time;
		Vector3 v;
		if (shake)
		{
			float d = 1f - p;
			v = from + new Vector3(UnityEngine.Random.Range(-to.x * d, to.x * d), UnityEngine.Random.Range(-to.y * d, to.y * d), UnityEngine.Random.Range(-to.z * d, to.z * d));
		}
		else
		{
			// Exponential slowing that reaches the end exactly at p = 1.
			float e = (1f - (float)Math.Exp(-7f * p)) / (1f - (float)Math.Exp(-7f));
			v = from + (to - from) * e;
		}
		gameObject.transform.eulerAngles = v;
		return p >= 1f;
	}

	// A tween's object switched off pauses it, as the iTween component on it stops updating.
	static void update()
	{
		foreach (iTween t in tweens.ToArray())
		{
			if (t.gameObject == null)
				tweens.Remove(t);
			else if (t.gameObject.activeInHierarchy && t.step(Time.deltaTime))
				tweens.Remove(t);
		}
	}
}
