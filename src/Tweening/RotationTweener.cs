using UnityEngine;

namespace President.Tweening {
	/// <summary>
	/// Rotation tweener.
	/// </summary>
	public class RotationTweener : Tweener {
	
		/// <summary>
		/// The m_rotation from.
		/// </summary>
		[SerializeField] Vector3 m_rotationFrom = Vector3.zero;
		/// <summary>
		/// The m_rotation result.
		/// </summary>
		[SerializeField] Vector3 m_rotationTo = Vector3.zero;
		/// <summary>
		/// Tweens the rotation x.
		/// </summary>
		[SerializeField] bool m_tweenX = true;
		/// <summary>
		/// Tweens the rotation y.
		/// </summary>
		[SerializeField] bool m_tweenY = true;
		/// <summary>
		/// Tweens the rotation z.
		/// </summary>
		[SerializeField] bool m_tweenZ = true;
	
		/// <summary>
		/// Apply the specified val01.
		/// </summary>
		/// <param name="val01">Val01.</param>
		protected override void Apply (float val01) {
			// Euler angles are blended component by component, so from 0 to 270 on one axis turns
			// the long way through 135 rather than wrapping to -90.
			var rot = m_rotationFrom * (1 - val01) + m_rotationTo * val01;
			var fromRot = transform.localRotation;
			
			// A masked axis keeps the angle read back from the current rotation; that value is
			// always in the 0 to 360 range, whatever angle was set earlier.
			if (!m_tweenX) {
				rot.x = fromRot.eulerAngles.x;
			}
			
			if (!m_tweenY) {
				rot.y = fromRot.eulerAngles.y;
			}
			
			if (!m_tweenZ) {
				rot.z = fromRot.eulerAngles.z;
			}
			
			transform.localRotation = Quaternion.Euler(rot);
		}
	}
}
