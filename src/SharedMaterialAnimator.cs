using UnityEngine;

namespace President{
	/// <summary>
	/// Animates a shared material asset, so every renderer using it changes together.
	/// </summary>
	public abstract class SharedMaterialAnimator : MonoBehaviour{

		[SerializeField]
		protected AnimationCurve m_curve;
		[SerializeField]
		protected Material m_material;
		Material m_savedMaterial;

		void Awake(){
			// Snapshot of the material taken before any sampling; restored on quit so edits to the
			// asset do not persist.
			m_savedMaterial = Instantiate(m_material) as Material;
		}
		
		void LateUpdate(){
			// Time wraps modulo the curve duration (time of the last key), so the curve loops.
			float duration = m_curve.length > 0 ? m_curve[m_curve.length - 1].time : 0f;
			Sample(m_curve.Evaluate(duration > 0f ? Time.time % duration : 0f));
		}
		
		void OnApplicationQuit(){
			m_material.CopyPropertiesFromMaterial(m_savedMaterial);
		}
		
		protected abstract void Sample(float val);
	}
}
