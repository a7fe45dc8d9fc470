// Stand-in for the easing library (PriveNix.Easing): the easing curves, computed.
using System;
using UnityEngine;

namespace PriveNix.Easing
{
	public enum EaseType
	{
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInBack, easeOutBack,
		easeOutBounce
	}

	public static class Easing
	{
		/// <summary>The value between start and end at t (0..1) along the curve.</summary>
		public delegate float EasingFunction(float start, float end, float t);

		public static EasingFunction GetEasingFunction(EaseType type)
		{
			Func<float, float> curve = Curve(type);
			return (start, end, t) => start + (end - start) * curve(t);
		}

		static Func<float, float> Curve(EaseType type)
		{
			switch (type)
			{
				case EaseType.easeInQuad: return t => t * t;
				case EaseType.easeOutQuad: return t => 1f - (1f - t) * (1f - t);
				case EaseType.easeInOutQuad: return InOut(t => t * t);
				case EaseType.easeInCubic: return t => t * t * t;
				case EaseType.easeOutCubic: return t => 1f - Mathf.Pow(1f - t, 3f);
				case EaseType.easeInOutCubic: return InOut(t => t * t * t);
				case EaseType.easeInQuart: return t => t * t * t * t;
				case EaseType.easeOutQuart: return t => 1f - Mathf.Pow(1f - t, 4f);
				case EaseType.easeInOutQuart: return InOut(t => t * t * t * t);
				case EaseType.easeInSine: return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
				case EaseType.easeOutSine: return t => Mathf.Sin(t * Mathf.PI / 2f);
				case EaseType.easeInOutSine: return t => (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
				case EaseType.easeInExpo: return t => t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
				case EaseType.easeOutExpo: return t => t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case EaseType.easeInOutExpo: return InOut(t => t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)));
				case EaseType.easeInBack: return t => t * t * (2.70158f * t - 1.70158f);
				case EaseType.easeOutBack: return t => { float u = t - 1f; return 1f + u * u * (2.70158f * u + 1.70158f); };
				case EaseType.easeOutBounce: return Bounce;
				default: return t => t;
			}
		}

		/// <summary>The in-curve for the first half, mirrored for the second.</summary>
		static Func<float, float> InOut(Func<float, float> ease)
		{
			return t => t < 0.5f ? ease(t * 2f) / 2f : 1f - ease((1f - t) * 2f) / 2f;
		}

		static float Bounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1f / d) return n * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}
}
