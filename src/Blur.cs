using UnityEngine;
using President;
using President.Views;

/// <summary>
/// The blur image effect of the city camera: it fades in while PanelManager wants the city
/// blurred behind the panels (NeedBlur) and out again after; iterations passes of the blur
/// shader, spread apart by blurSpread times the current strength.
/// </summary>
public class Blur : MonoBehaviour
{
	public int iterations = 3;
	public float blurSpread = 0.6f;
	public float fadeTime = 0.2f;

	private float m_strength;

	/// <summary>
	/// True while the picture is blurred (also while the blur fades).
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && m_strength > 0f; }
	}

	public float strength
	{
		get { return m_strength; }
	}

	private void Update()
	{
		var panels = SingletonBehaviour<PanelManager>.Instance;
		var target = panels != null && panels.NeedBlur ? 1f : 0f;
		var step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
		m_strength = Mathf.MoveTowards(m_strength, target, step);
	}

	private void OnDisable()
	{
		m_strength = 0f;
	}
}
