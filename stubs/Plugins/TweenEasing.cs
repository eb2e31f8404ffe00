// Stand-in helper for the LeanTween and iTween plug-ins: the ease curves both tween stand-ins use.
// The two plug-ins name their curves alike (easeOutBack, easeInOutCirc, linear, spring, punch ...),
// so a curve is looked up by that name; an unknown name is linear.
using System;
using UnityEngine;

internal static class TweenEasing
{
	const float BACK = 1.70158f;

	public static Func<float, float> get(string name)
	{
		switch (name)
		{
			case "easeInQuad": return t => t * t;
			case "easeOutQuad": return t => t * (2f - t);
			case "easeInOutQuad": return t => t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case "easeInCubic": return t => t * t * t;
			case "easeOutCubic": return t => { t -= 1f; return t * t * t + 1f; };
			case "easeInOutCubic": return t => t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			case "easeInQuart": return t => t * t * t * t;
			case "easeOutQuart": return t => { t -= 1f; return 1f - t * t * t * t; };
			case "easeInOutQuart": return t => { if (t < 0.5f) return 8f * t * t * t * t; t -= 1f; return 1f - 8f * t * t * t * t; };
			case "easeInQuint": return t => t * t * t * t * t;
			case "easeOutQuint": return t => { t -= 1f; return 1f + t * t * t * t * t; };
			case "easeInOutQuint": return t => { if (t < 0.5f) return 16f * t * t * t * t * t; t -= 1f; return 1f + 16f * t * t * t * t * t; };
			case "easeInSine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case "easeOutSine": return t => Mathf.Sin(t * Mathf.PI / 2f);
			case "easeInOutSine": return t => -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case "easeInExpo": return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "easeOutExpo": return t => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case "easeInOutExpo": return t => t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case "easeInCirc": return t => 1f - Mathf.Sqrt(1f - t * t);
			case "easeOutCirc": return t => { t -= 1f; return Mathf.Sqrt(1f - t * t); };
			case "easeInOutCirc": return t => t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
			case "easeInBounce": return t => 1f - bounceOut(1f - t);
			case "bounce":
			case "easeOutBounce": return bounceOut;
			case "easeInOutBounce": return t => t < 0.5f ? (1f - bounceOut(1f - 2f * t)) / 2f : (1f + bounceOut(2f * t - 1f)) / 2f;
			case "easeInBack": return t => t * t * ((BACK + 1f) * t - BACK);
			case "easeOutBack": return t => { t -= 1f; return t * t * ((BACK + 1f) * t + BACK) + 1f; };
			case "easeInOutBack": return t =>
			{
				float s = BACK * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			};
			case "easeInElastic": return t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
			case "elastic":
			case "easeOutElastic": return t => t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
			case "easeInOutElastic": return t =>
			{
				if (t <= 0f || t >= 1f) return t;
				t = t * 2f - 1f;
				if (t < 0f) return -0.5f * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - 0.1125f) * (2f * Mathf.PI) / 0.45f);
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.1125f) * (2f * Mathf.PI) / 0.45f) * 0.5f + 1f;
			};
			case "easeSpring":
			case "spring": return t => (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			// a punch goes out to the target and settles back at the start
			case "punch": return t => t <= 0f || t >= 1f ? 0f : Mathf.Sin(t * Mathf.PI * 4.5f) * Mathf.Pow(1f - t, 2f) * 1.6f;
			default: return t => t;
		}
	}

	static float bounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
