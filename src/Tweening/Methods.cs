/*
 * Easing curves as public static methods with one (start, end, value) shape, so ToMethod can bind
 * any of them by name to a TweeningContext.Method delegate. The polynomial curves share In, Out
 * and InOut, which differ only in the power. Every in-out variant runs the in-curve up to the
 * midpoint on the first half of progress and the out-curve from it on the second. Every curve
 * gives start at 0 and end at 1.
 */
using System;
using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// The easing curves handed to TweeningContext.Curve: each maps progress value (0..1) to a point
	/// between start and end.
	/// </summary>
	public static class Methods {
		/// <summary>
		/// Overshoot factor for the back curves: with it, easeInBack dips to about 10% of the range
		/// below start near value 0.42 before rising to end.
		/// </summary>
		const float Back = 1.70158f;

		/// <summary>
		/// Looks up the method whose name equals the enum member's name, so each EaseType member
		/// needs a public static method here spelled exactly the same; with no match GetMethod
		/// returns null and CreateDelegate throws.
		/// </summary>
		public static TweeningContext.Method ToMethod(this EaseType ease) {
			return (TweeningContext.Method)Delegate.CreateDelegate(typeof(TweeningContext.Method), typeof(Methods).GetMethod(ease.ToString()));
		}

		/// <summary>
		/// Only this curve clamps: Mathf.Lerp limits value to 0..1, while the others extrapolate
		/// when value falls outside that range.
		/// </summary>
		public static float linear(float start, float end, float value) { return Mathf.Lerp(start, end, value); }

		public static float easeInQuad(float start, float end, float value) { return In(start, end, value, 2); }
		public static float easeOutQuad(float start, float end, float value) { return Out(start, end, value, 2); }
		public static float easeInOutQuad(float start, float end, float value) { return InOut(start, end, value, 2); }
		public static float easeInCubic(float start, float end, float value) { return In(start, end, value, 3); }
		public static float easeOutCubic(float start, float end, float value) { return Out(start, end, value, 3); }
		public static float easeInOutCubic(float start, float end, float value) { return InOut(start, end, value, 3); }
		public static float easeInQuart(float start, float end, float value) { return In(start, end, value, 4); }
		public static float easeOutQuart(float start, float end, float value) { return Out(start, end, value, 4); }
		public static float easeInOutQuart(float start, float end, float value) { return InOut(start, end, value, 4); }
		public static float easeInQuint(float start, float end, float value) { return In(start, end, value, 5); }
		public static float easeOutQuint(float start, float end, float value) { return Out(start, end, value, 5); }
		public static float easeInOutQuint(float start, float end, float value) { return InOut(start, end, value, 5); }

		public static float easeInSine(float start, float end, float value) {
			return start + (end - start) * (1f - Mathf.Cos(value * Mathf.PI / 2f));
		}
		public static float easeOutSine(float start, float end, float value) {
			return start + (end - start) * Mathf.Sin(value * Mathf.PI / 2f);
		}
		public static float easeInOutSine(float start, float end, float value) {
			return start + (end - start) * (1f - Mathf.Cos(value * Mathf.PI)) / 2f;
		}

		public static float easeInExpo(float start, float end, float value) {
			// The guard makes value 0 give exactly start, since 2^(10·(0−1)) is just under 0.001,
			// not 0; easeOutExpo guards value 1 the same way.
			return start + (end - start) * (value <= 0f ? 0f : Mathf.Pow(2f, 10f * (value - 1f)));
		}
		public static float easeOutExpo(float start, float end, float value) {
			return start + (end - start) * (value >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * value));
		}
		public static float easeInOutExpo(float start, float end, float value) {
			return value < 0.5f ? easeInExpo(start, (start + end) / 2f, value * 2f) : easeOutExpo((start + end) / 2f, end, value * 2f - 1f);
		}

		public static float easeInBack(float start, float end, float value) {
			return start + (end - start) * value * value * ((Back + 1f) * value - Back);
		}
		public static float easeOutBack(float start, float end, float value) {
			// Shifts progress to −1..0, so value 0 gives 1·(−2.70158 + 1.70158) + 1 = 0, which is
			// start, and value 1 gives end, overshooting past end in between.
			value -= 1f;
			return start + (end - start) * (value * value * ((Back + 1f) * value + Back) + 1f);
		}
		public static float easeInOutBack(float start, float end, float value) {
			return value < 0.5f ? easeInBack(start, (start + end) / 2f, value * 2f) : easeOutBack((start + end) / 2f, end, value * 2f - 1f);
		}

		static float In(float start, float end, float value, int power) {
			return start + (end - start) * Mathf.Pow(value, power);
		}
		static float Out(float start, float end, float value, int power) {
			return start + (end - start) * (1f - Mathf.Pow(1f - value, power));
		}
		static float InOut(float start, float end, float value, int power) {
			// Each half uses the midpoint as one end and doubles the progress. With power 2 from 0
			// to 10, value 0.25 gives In(0, 5, 0.5) = 1.25, 0.75 gives Out(5, 10, 0.5) = 8.75, and
			// 0.5 gives exactly 5.
			return value < 0.5f ? In(start, (start + end) / 2f, value * 2f, power) : Out((start + end) / 2f, end, value * 2f - 1f, power);
		}
	}
}
