using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// Position tweener.
	/// </summary>
	public class PositionTweener : Tweener {
		
		/// <summary>
		/// The m_pos from.
		/// </summary>
		[SerializeField] Vector3 m_posFrom = Vector3.zero;
		/// <summary>
		/// The m_pos to.
		/// </summary>
		[SerializeField] Vector3 m_posTo = Vector3.one;
		/// <summary>
		/// Tweens the pos x.
		/// </summary>
		[SerializeField] bool m_tweenX = true;
		/// <summary>
		/// Tweens the pos y.
		/// </summary>
		[SerializeField] bool m_tweenY = true;
		/// <summary>
		/// Tweens the pos z.
		/// </summary>
		[SerializeField] bool m_tweenZ = true;
		/// <summary>
		/// The m_offset mode.
		/// </summary>
		[SerializeField] bool m_offsetMode = true;
		/// <summary>
		/// The m_initial pos.
		/// </summary>
		Vector3 m_initialPosition = Vector3.zero;
		
		/// <summary>
		/// Raises the start play event.
		/// </summary>
		protected override void OnStartPlay () {
			// Captured once per play, because Tweener only calls OnStartPlay when it builds a new
			// context; offset mode adds this base to every frame.
			m_initialPosition = transform.localPosition;
		}
		
		/// <summary>
		/// Apply the specified val01.
		/// </summary>
		/// <param name="val01">Val01.</param>
		protected override void Apply (float val01) {
			// Linear blend of the two endpoints; with from (0,0,0), to (10,0,0) and val01 0.25
			// this gives (2.5,0,0).
			var pos = m_posFrom * (1 - val01) + m_posTo * val01;
			var originalPos = transform.localPosition;
			
			if (m_offsetMode) {
				pos += m_initialPosition;
			}
			
			if (!m_tweenX) {
				pos.x = originalPos.x;
			}
			
			if (!m_tweenY) {
				pos.y = originalPos.y;
			}
			
			if (!m_tweenZ) {
				pos.z = originalPos.z;
			}
			
			transform.localPosition = pos;
		}
	}
}
