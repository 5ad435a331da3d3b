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
			// Time wraps modulo the curve length, so the curve loops.
			Sample(m_curve.Evaluate(Time.time % m_curve.length));
		}
		
		void OnApplicationQuit(){
			m_material.CopyPropertiesFromMaterial(m_savedMaterial);
		}
		
		protected abstract void Sample(float val);
	}
}
