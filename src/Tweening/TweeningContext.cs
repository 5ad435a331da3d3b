using UnityEngine;
using System;
using System.Collections;


namespace President.Tweening {
	/// <summary>
	/// Tweening.
	/// </summary>
	public class TweeningContext {
		/// <summary>
		/// Method.
		/// </summary>
		/// <param name="start">Start.</param>
		/// <param name="end">End.</param>
		/// <param name="value">Value.</param>
		public delegate float Method(float start, float end, float value);
	}

	/// <summary>
	/// Tweening context.
	/// </summary>
	public class TweeningContext<T> : TweeningContext {
		
		MonoBehaviour m_owner;
		T m_valFrom;
		T m_valTo;
		float m_duration;
		float m_delay;
		Action<T> m_callback;
		Action<TweeningContext<T>> m_completeCallback;
		Method m_method;
		LoopMode m_loop;
		/// <summary>
		/// Once set, this flag is never cleared; a stopped context cannot be resumed.
		/// </summary>
		bool m_stopped = false;
		bool m_paused = false;
		AnimationCurve m_curve;
		/// <summary>
		/// Yielded from the coroutine as a boxed int, which Unity treats as waiting one frame, so
		/// its value does not change the timing.
		/// </summary>
		int m_frameSkip;

		Func<object, object, float, object> m_lerper;
		
		public YieldInstruction instruction { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="President.Tweening.TweeningContext`1"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public TweeningContext(MonoBehaviour owner) {
			m_owner = owner;
			m_lerper = GetLerper();

		}

		static Func<object, object, float, object> GetLerper() {
			if (typeof(T) == typeof(float)) return LerpFloat;
			if (typeof(T) == typeof(Vector3)) return LerpVector3;
			if (typeof(T) == typeof(Vector2)) return LerpVector2;

			// Only float, Vector3 and Vector2 have a lerp; any other T fails at construction.
			throw new InvalidOperationException();
		}

		static object LerpFloat(object _from, object _to, float time) {
			var from = (float)_from;
			var to = (float)_to;
			
			return ((to-from) * time + from);
		}
		static object LerpVector3(object _from, object _to, float time) {
			var from = (Vector3)_from;
			var to = (Vector3)_to;
			
			return ((to-from) * time + from);
		}
		static object LerpVector2(object _from, object _to, float time) {
			var from = (Vector2)_from;
			var to = (Vector2)_to;
			
			return ((to-from) * time + from);
		}
		
		/// <summary>
		/// Ons the update.
		/// </summary>
		/// <returns>The update.</returns>
		/// <param name="onUpdate">On update.</param>
		public TweeningContext<T> OnUpdate(Action<T> onUpdate) {
			m_callback = onUpdate;
			return this;
		}

		public TweeningContext<T> OnComplete(Action<TweeningContext<T>> onComplete) {
			m_completeCallback = onComplete;
			return this;
		}
		
		/// <summary>
		/// Duration the specified duration.
		/// </summary>
		/// <returns>The duration.</returns>
		/// <param name="duration">Duration.</param>
		public TweeningContext<T> Duration(float duration) {
			m_duration = duration;
			return this;
		}
		
		/// <summary>
		/// Value the specified from and to.
		/// </summary>
		/// <returns>The value.</returns>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		public TweeningContext<T> Value(T from, T to) {
			m_valFrom = from;
			m_valTo = to;
			return this;
		}
		
		/// <summary>
		/// Delay the specified delay.
		/// </summary>
		/// <returns>The delay.</returns>
		/// <param name="delay">Delay.</param>
		public TweeningContext<T> Delay(float delay) {
			m_delay = delay;
			return this;
		}
		
		/// <summary>
		/// Loop the specified loop.
		/// </summary>
		/// <returns>The loop.</returns>
		/// <param name="loop">Loop.</param>
		public TweeningContext<T> Loop(LoopMode loop) {
			m_loop = loop;
			return this;
		}
		
		/// <summary>
		/// Curve the specified method.
		/// </summary>
		/// <returns>The curve.</returns>
		/// <param name="method">Method.</param>
		public TweeningContext<T> Curve(Method method) {
			m_method = method;
			m_curve = null;
			return this;
		}

		public TweeningContext<T> Curve(AnimationCurve curve) {
			m_method = null;
			m_curve = curve;
			return this;
		}

		public TweeningContext<T> FrameSkip(int frame) {
			m_frameSkip = frame;
			return this;
		}
		
		/// <summary>
		/// Invoke this instance.
		/// </summary>
		/// <returns>The invoke.</returns>
		public TweeningContext<T> Invoke() {
			// A new call replaces the coroutine of the last one and ends a pause.
			if (instruction != null) {
				m_owner.StopCoroutine((Coroutine)instruction);
			}
			m_paused = false;
			instruction = m_owner.StartCoroutine(Start());
			return this;
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		public IEnumerator Start() {
			// The start value is sent before the delay so the target jumps to it at once.
			m_callback(m_valFrom);
			
			if (m_delay > 0f) {
				yield return new WaitForSeconds(m_delay);
			}
			
			var startAt = Time.time;
			yield return m_frameSkip;
			
			// Looping modes end only through Stop; Once ends when elapsed time reaches the
			// duration.
			while ((Time.time - startAt < m_duration || m_loop != LoopMode.Once) && !m_stopped) {
				if (m_paused) {
					// Shifting the start time by each paused frame keeps progress frozen while
					// paused.
					startAt += Time.deltaTime;
					yield return m_frameSkip;
					continue;
				}
				
				// A duration of zero gives infinity or NaN here.
				var value = (Time.time - startAt) / m_duration;

				if (m_loop == LoopMode.LOOP) {
					value %= 1;
				} else if (m_loop == LoopMode.PINGPONG) {
					// Odd passes run backwards: progress 1.3 gives 0.3 and 2.3 gives 0.3, but 1.3
					// lies in pass 1 and gives 0.7.
					value = (int)value % 2 != 0 ? 1-(value%1) : value%1;
				}
				
				var t = 0f;
				if (m_method != null) {
					t = m_method(0, 1, value);
				} else {
					// Progress is scaled to the time of the last key, so a curve from 0 to 2 is
					// read at 1.0 when progress is 0.5.
					t = m_curve.Evaluate(m_curve[m_curve.length-1].time * value);
				}

				var rt = m_lerper(m_valFrom, m_valTo, t);

				m_callback((T)rt);
				yield return m_frameSkip;
			}

			// The exact end value is sent, so a frame that overshoots never leaves the result
			// short of or past the target.
			if (!m_stopped) {
				m_callback(m_valTo);
				
				if (m_completeCallback != null) {
					m_completeCallback(this);
				}
			}
		}
		
		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop() {
			m_stopped = true;
		}
		
		/// <summary>
		/// Pause this instance.
		/// </summary>
		public void Pause() {
			m_paused = true;
		}
	}
}
