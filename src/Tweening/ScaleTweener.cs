using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// Scale tweener.
	/// </summary>
	public class ScaleTweener : Tweener {
		
		/// <summary>
		/// The m_scale from.
		/// </summary>
		[SerializeField] Vector3 m_scaleFrom = Vector3.one;
		/// <summary>
		/// The m_scale result.
		/// </summary>
		[SerializeField] Vector3 m_scaleTo = Vector3.one;
		/// <summary>
		/// Tweens the scale x.
		/// </summary>
		[SerializeField] bool m_tweenX = true;
		/// <summary>
		/// Tweens the scale y.
		/// </summary>
		[SerializeField] bool m_tweenY = true;
		/// <summary>
		/// Tweens the scale z.
		/// </summary>
		[SerializeField] bool m_tweenZ = true;
		
		/// <summary>
		/// Apply the specified val01.
		/// </summary>
		/// <param name="val01">Val01.</param>
		protected override void Apply (float val01) {
			// Linear blend of the two scales; from (1,1,1) to (2,2,2) at val01 0.5 gives
			// (1.5,1.5,1.5).
			var scale = m_scaleFrom * (1 - val01) + m_scaleTo * val01;
			var originalScale = transform.localScale;
			
			// Masked axes keep whatever scale the transform currently has, so another script may
			// drive them at the same time.
			if (!m_tweenX) {
				scale.x = originalScale.x;
			}
			
			if (!m_tweenY) {
				scale.y = originalScale.y;
			}
			
			if (!m_tweenZ) {
				scale.z = originalScale.z;
			}
			
			transform.localScale = scale;
		}
	}
}
