/*
 * SharedMaterialAnimator samplers: one writes the curve value into the material's alpha, the other
 * blends its color.
 */
using UnityEngine;

namespace President.SharedMaterialAnimators{
	public class AlphaAnimator : SharedMaterialAnimator {
		

		protected override void Sample(float val){
			Color color = m_material.color;
			color.a = val;
			m_material.color = color;
		}
	}

	public class ColorAnimator : SharedMaterialAnimator{
		[SerializeField]
		private Color m_colorFrom;
		[SerializeField]
		private Color m_colorTo;
		
		protected override void Sample(float val){
			// Color.Lerp clamps val to 0..1, so curve values outside that range give the end
			// colors.
			m_material.color = Color.Lerp(m_colorFrom,m_colorTo,val);
		}
	}
}
