using UnityEngine;
using System;

namespace President.Tweening {
	/// <summary>
	/// Shared group numbers that Tweener components set in their group field and PlayTween looks
	/// up.
	/// </summary>
	public static class Groups {
		public static readonly int Show = 0x2710;
		public static readonly int Hide = 0x2711;
	}

	/// <summary>
	/// Tween extensions.
	/// </summary>
	public static class TweenExtensions {
		
		/// <summary>
		/// Tween the specified behaviour, valFrom, valTo, duration, callback and method.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		/// <param name="valFrom">Value from.</param>
		/// <param name="valTo">Value to.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="method">Method.</param>
		public static TweeningContext<float> Tween(this MonoBehaviour behaviour, float valFrom, float valTo, float duration, Action<float> callback, TweeningContext.Method method) {
			// Starts the coroutine at once; the returned context is already running.
			var ctx = new TweeningContext<float>(behaviour);
			return ctx.Value(valFrom, valTo).Duration(duration).OnUpdate(callback).Curve(method).Invoke();
		}
		
		/// <summary>
		/// Tween the specified behaviour.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		public static TweeningContext<T> Tween<T>(this MonoBehaviour behaviour) {
			// Does not start; the caller chains setters and then calls Invoke. T must be float,
			// Vector3 or Vector2, or the constructor throws.
			return new TweeningContext<T>(behaviour);
		}
		
		/// <summary>
		/// Tween01 the specified behaviour.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		public static TweeningContext<float> Tween01(this MonoBehaviour behaviour) {
			var ctx = new TweeningContext<float>(behaviour);
			// Not started yet; Duration, OnUpdate and a curve must be set before Invoke, because
			// Start calls the update callback without a null check.
			return ctx.Value(0f, 1f);
		}
		
		/// <summary>
		/// Tween01 the specified behaviour, duration, callback and method.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="method">Method.</param>
		public static TweeningContext<float> Tween01(this MonoBehaviour behaviour, float duration, Action<float> callback, TweeningContext.Method method) {
			var ctx = new TweeningContext<float>(behaviour);
			return ctx.Value(0f, 1f).Duration(duration).OnUpdate(callback).Curve(method).Invoke();
		}
		public static TweeningContext<float> Tween01(this MonoBehaviour behaviour, float duration, Action<float> callback, TweeningContext.Method method, Action<TweeningContext<float>> oncomplete) {
			var ctx = new TweeningContext<float>(behaviour);
			return ctx.Value(0f, 1f).Duration(duration).OnUpdate(callback).OnComplete(oncomplete).Curve(method).Invoke();
		}
		
		public static TweeningContext<float> Tween01(this MonoBehaviour behaviour, float duration, Action<float> callback, TweeningContext.Method method, LoopMode loop) {
			var ctx = new TweeningContext<float>(behaviour);
			return ctx.Value(0f, 1f).Duration(duration).OnUpdate(callback).Curve(method).Loop(loop).Invoke();
		}
		
		/// <summary>
		/// Tween the specified behaviour, duration and callback.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="callback">Callback.</param>
		public static TweeningContext<float> Tween01(this MonoBehaviour behaviour, float duration, Action<float> callback) {
			var ctx = new TweeningContext<float>(behaviour);
			// Uses linear easing when no method is given.
			return ctx.Value(0f, 1f).Duration(duration).OnUpdate(callback).Curve(Methods.linear).Invoke();
		}
		
		/// <summary>
		/// Plays the tween.
		/// </summary>
		/// <param name="behaviour">Behaviour.</param>
		/// <param name="group">Group.</param>
		public static void PlayTween(this MonoBehaviour behaviour, int group) {
			// Includes tweeners on this object and its active children; inactive ones are skipped
			// by this overload.
			foreach (var t in behaviour.GetComponentsInChildren<Tweener>()) {
				if (t.group == group) {
					// Stop comes first so Play builds a fresh context that starts from zero and
					// captures the start state again, instead of restarting the old one with the
					// start state it captured before.
					t.Stop();
					t.Play();
				}
			}
		}
	}
}
