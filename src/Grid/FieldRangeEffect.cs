using UnityEngine;
using President.Models;
using President.Tweening;

namespace President.Grid
{
	/// <summary>
	/// The range a building affects, drawn as a rectangle on the ground (Resources
	/// "Common/FieldRangeEffect"). Its type picks the look: raising, lowering or neutral.
	/// </summary>
	public class FieldRangeEffect : MonoBehaviour
	{
		/// <summary>Kept in this order: Building picks the type by index (0 up, 1 down, 2 neutral).</summary>
		public enum Type
		{
			GOOD,
			BAD,
			NEUTRAL,
		}

		[SerializeField] private Renderer m_rangeRenderer;
		[SerializeField] private Renderer m_innerRenderer;

		private Color m_color = Color.white;
		private TweeningContext<float> m_tween;

		public Type type { get; private set; }

		public Color color
		{
			get { return m_color; }
			set
			{
				m_color = value;
				if (m_rangeRenderer != null) m_rangeRenderer.material.color = value;
			}
		}

		public void Setup(RectArea effect, Color color, Type type)
		{
			this.type = type;
			this.color = color;
			if (m_rangeRenderer != null) m_rangeRenderer.material.SetFloat("_Type", (int)type);
			UpdateRect(effect, effect);
		}

		/// <summary>Covers effect, leaving out the building's own area.</summary>
		public void UpdateRect(RectArea effect, RectArea area)
		{
			if (m_rangeRenderer != null) Place(m_rangeRenderer.transform, effect, GridLayer.GROUND_EFFECT);
			if (m_innerRenderer != null) Place(m_innerRenderer.transform, area, GridLayer.GROUND_EFFECT_2);
			if (m_rangeRenderer == null) Place(transform, effect, GridLayer.GROUND_EFFECT);
		}

		/// <summary>Fades the colour to color over duration seconds.</summary>
		public void ColorTo(float duration, Color to)
		{
			if (m_tween != null) m_tween.Stop();
			var from = m_color;
			m_tween = this.Tween01(duration, x => color = Color.Lerp(from, to, x), Methods.easeOutQuad);
		}

		private static void Place(Transform target, RectArea rect, GridLayer layer)
		{
			var center = new Vector3((rect.x + rect.maxX - 1) * 0.5f, (rect.y + rect.maxY - 1) * 0.5f, 0f);
			var local = GridFacade.GridToLocal(center) + layer.ToVector();
			var facade = SingletonBehaviour<GridFacade>.Instance;
			target.position = facade != null ? facade.transform.TransformPoint(local) : local;
			target.localScale = new Vector3(rect.width, rect.height, 1f);
		}
	}
}
