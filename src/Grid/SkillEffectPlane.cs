using UnityEngine;
using President.Tweening;

namespace President.Grid
{
	/// <summary>
	/// The plane that darkens the city while a skill effect plays: Play fades it in, PlayRemove
	/// fades it out and hides it.
	/// </summary>
	public class SkillEffectPlane : MonoBehaviour
	{
		[SerializeField] private float m_duration = 0.3f;
		[SerializeField] private Color m_color = new Color(0f, 0f, 0f, 0.5f);

		private TweeningContext<float> m_tween;
		private float m_value;

		public void Play()
		{
			gameObject.SetActive(true);
			FadeTo(1f, null);
		}

		public void PlayRemove()
		{
			if (!gameObject.activeInHierarchy) return;
			FadeTo(0f, () => gameObject.SetActive(false));
		}

		private void FadeTo(float to, System.Action onComplete)
		{
			if (m_tween != null) m_tween.Stop();
			m_tween = this.Tween<float>()
				.Value(m_value, to)
				.Duration(m_duration)
				.OnUpdate(Apply)
				.OnComplete(x => onComplete.SafeInvoke())
				.Curve(Methods.easeOutQuad)
				.Invoke();
		}

		private void Apply(float value)
		{
			m_value = value;
			if (renderer != null)
			{
				var color = m_color;
				color.a *= value;
				renderer.material.color = color;
			}
		}
	}
}
