using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A short animation of a building's sprite (Resources "BuildingAnimations/&lt;name&gt;"): curves
	/// over time for its colour, white flash, offset, scale and rotation.
	/// </summary>
	public class BuildingAnimation : ScriptableObject
	{
		[SerializeField] private float m_length = 0.5f;

		[SerializeField] private AnimationCurve m_colorR = Constant(1f);
		[SerializeField] private AnimationCurve m_colorG = Constant(1f);
		[SerializeField] private AnimationCurve m_colorB = Constant(1f);
		[SerializeField] private AnimationCurve m_colorA = Constant(1f);
		[SerializeField] private AnimationCurve m_addColor = Constant(0f);
		[SerializeField] private AnimationCurve m_positionX = Constant(0f);
		[SerializeField] private AnimationCurve m_positionY = Constant(0f);
		[SerializeField] private AnimationCurve m_scaleX = Constant(1f);
		[SerializeField] private AnimationCurve m_scaleY = Constant(1f);
		[SerializeField] private AnimationCurve m_rotation = Constant(0f);

		/// <summary>Seconds the animation lasts.</summary>
		public float length { get { return m_length; } }

		public Color GetColor(float time)
		{
			return new Color(m_colorR.Evaluate(time), m_colorG.Evaluate(time), m_colorB.Evaluate(time), m_colorA.Evaluate(time));
		}

		/// <summary>The colour added on top; the building uses its red part as a white flash.</summary>
		public Color GetAddColor(float time)
		{
			var v = m_addColor.Evaluate(time);
			return new Color(v, v, v, 0f);
		}

		public Vector2 GetPosition(float time)
		{
			return new Vector2(m_positionX.Evaluate(time), m_positionY.Evaluate(time));
		}

		public Vector3 GetScale(float time)
		{
			return new Vector3(m_scaleX.Evaluate(time), m_scaleY.Evaluate(time), 1f);
		}

		/// <summary>Degrees around the view axis.</summary>
		public float GetRotation(float time)
		{
			return m_rotation.Evaluate(time);
		}

		private static AnimationCurve Constant(float value)
		{
			return new AnimationCurve(new Keyframe(0f, value), new Keyframe(1f, value));
		}
	}
}
