using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// Tweener.
	/// </summary>
	public abstract class Tweener : MonoBehaviour {
		
		/// <summary>
		/// The type of the ease.
		/// </summary>
		[SerializeField] EaseType m_easeType;
		/// <summary>
		/// The loop mode.
		/// </summary>
		[SerializeField] LoopMode m_loop;
		/// <summary>
		/// The m_length.
		/// </summary>
		[SerializeField] float m_length = 1f;
		/// <summary>
		/// The m_use curve.
		/// </summary>
		[SerializeField] bool m_useCurve;
		/// <summary>
		/// The m_custom curve.
		/// </summary>
		[SerializeField] AnimationCurve m_customCurve;
		/// <summary>
		/// The m_delay.
		/// </summary>
		[SerializeField] float m_delay;
		/// <summary>
		/// The m_group.
		/// </summary>
		[SerializeField] int m_group;
		/// <summary>
		/// The m_play automatically.
		/// </summary>
		[SerializeField] bool m_playAutomatically;
		
		/// <summary>
		/// The m_target.
		/// </summary>
		[SerializeField] protected GameObject m_target;

		/// <summary>
		/// Name of a method called on this object and its parents through SendMessageUpwards when a
		/// non-looping play ends; empty means no message.
		/// </summary>
		[SerializeField] string m_onCompleteMessage;
		
		/// <summary>
		/// The m_context.
		/// </summary>
		TweeningContext<float> m_context;
		
		/// <summary>
		/// Gets the group.
		/// </summary>
		/// <value>The group.</value>
		public int group {
			get {
				return m_group;
			}
		}

		/// <summary>
		/// Gets the target transform.
		/// </summary>
		/// <value>The target transform.</value>
		protected Transform targetTransform {
			// Only ShakeTweener reads this; the position, rotation and scale tweeners always act
			// on their own transform.
			get {
				if (m_target != null) {
					return m_target.transform;
				}
				return transform;
			}
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start() {
			if (m_playAutomatically) {
				Play();
			}
		}
		
		/// <summary>
		/// Apply the specified val01.
		/// </summary>
		/// <param name="val01">Val01.</param>
		protected abstract void Apply(float val01);
		
		/// <summary>
		/// Raises the start play event.
		/// </summary>
		protected virtual void OnStartPlay() {}
		
		/// <summary>
		/// Play this instance.
		/// </summary>
		public void Play() {
			_Play();
		}
		
		/// <summary>
		/// _s the play.
		/// </summary>
		void _Play() {
			// A context that already exists is started again rather than rebuilt, so OnStartPlay
			// runs only after construction or after Stop.
			if (m_context == null) {
				var m = m_easeType.ToMethod();
				m_context = new TweeningContext<float>(this).Value(0,1).Duration(m_length).OnUpdate(OnUpdate).Loop(m_loop).Delay(m_delay).OnComplete(OnComplete);
				// A custom curve replaces the ease method; the curve setters clear each other.
				if (m_useCurve) {
					m_context.Curve(m_customCurve);
				} else {
					m_context.Curve(m);
				}
				
				OnStartPlay();
			}
			
			m_context.Invoke();
		}
		
		/// <summary>
		/// Raises the update event.
		/// </summary>
		/// <param name="value">Value.</param>
		void OnUpdate(float value) {
			Apply(value);
		}
		
		/// <summary>
		/// Raises the complete event.
		/// </summary>
		/// <param name="context">Context.</param>
		void OnComplete(TweeningContext context) {
			// With LoopMode other than Once the context never finishes, so this message is never
			// sent.
			if (!string.IsNullOrEmpty(m_onCompleteMessage)) {
				SendMessageUpwards(m_onCompleteMessage, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// Pause this instance.
		/// </summary>
		public void Pause() {
			// Throws if Play has never been called, since the context is only created there.
			m_context.Pause();
		}
		
		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop() {
			if (m_context != null) {
				m_context.Stop();
				// Cleared so the next Play creates a new context; a stopped context stays stopped
				// for good.
				m_context = null;
			}
		}
	}
}
