// Stand-in helper for the LeanTween plug-in: the ease curves the scripts use (easeInSine,
// easeInOutCirc, easeOutBack), looked up by name; any other name is linear.
using System;
using UnityEngine;

internal static class TweenEasing
{
	const float BACK = 1.70158f;

	public static Func<float, float> get(string name)
	{
		switch (name)
		{
			case "easeInSine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case "easeInOutCirc": return t => t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
			case "easeOutBack": return t => { t -= 1f; return t * t * ((BACK + 1f) * t + BACK) + 1f; };
			default: return t => t;
		}
	}
}
