using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// Shake tweener.
	/// </summary>
	public class ShakeTweener : Tweener {
		
		/// <summary>
		/// The m_radius.
		/// </summary>
		[SerializeField] float m_radius = 30f;
		/// <summary>
		/// The m_initial position.
		/// </summary>
		Vector3 m_initialPosition = Vector3.zero;
		
		#region implemented abstract members of Tweening
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start () {
			// Recorded before base.Start so the rest position exists before an automatic Play
			// starts applying values.
			m_initialPosition = targetTransform.localPosition;
			
			base.Start();
		}
		
		/// <summary>
		/// Apply the specified val01.
		/// </summary>
		/// <param name="val01">Val01.</param>
		protected override void Apply (float val01) {
			// Both ends of the range restore the rest position, so the shake settles where it
			// began.
			if (val01 <= 0f) {
				targetTransform.localPosition = m_initialPosition;
			} else if (val01 >= 1f) {
				targetTransform.localPosition = m_initialPosition;
			} else {
				// Each frame picks a fresh random point within the radius around the rest position,
				// and z keeps its rest value.
				targetTransform.localPosition = m_initialPosition + new Vector3(Random.Range(-m_radius, m_radius), Random.Range(-m_radius, m_radius), 0f);
			}
		}

		#endregion
	}
}
