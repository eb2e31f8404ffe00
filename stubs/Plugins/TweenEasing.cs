// Stand-in helper for the LeanTween plug-in: the ease curves the scripts use (easeInSine,
// easeInOutCirc, easeOutBack), looked up by name; any other name is linear.
using System;
using UnityEngine;

internal static class TweenEasing
{
	public static Func<float, float> get(string name)
	{
		switch (name)
		{
			case "easeInSine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case "easeInOutCirc": return t => t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
			// Runs past the end by about a twelfth and comes back to it.
			case "easeOutBack": return t => 1f - (1f - t) * (1f - t) * (1f - 2.5f * t);
			default: return t => t;
		}
	}
}
