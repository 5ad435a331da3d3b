using UnityEngine;

/// <summary>
/// A number that pops out of an icon ("+12" or "-3" in the colour given), moves away and fades,
/// then is gone.
/// </summary>
public class UI_NumberEffect : MonoBehaviour
{
	public enum MoveType
	{
		Jump,
	}

	[SerializeField]
	private float m_time = 1f;
	[SerializeField]
	private float m_height = 30f;

	private float m_startedAt;
	private Vector3 m_from;
	private bool m_playing;

	public void Setup(int value, MoveType moveType, Color color)
	{
		var text = (value > 0 ? "+" : string.Empty) + value;
		foreach (var mesh in GetComponentsInChildren<tk2dTextMesh>(true))
		{
			mesh.SetText(text, string.Empty);
			mesh.color = color;
		}
		foreach (var mesh in GetComponentsInChildren<TextMesh>(true))
		{
			mesh.SetText(text, string.Empty);
			mesh.color = color;
		}

		m_from = transform.localPosition;
		m_startedAt = Time.time;
		m_playing = true;
	}

	private void Update()
	{
		if (!m_playing) return;

		var t = Mathf.Clamp01((Time.time - m_startedAt) / m_time);
		// Jump: up fast, then a little back, fading out over the second half.
		var y = m_height * Mathf.Sin(t * Mathf.PI * 0.75f);
		transform.localPosition = m_from + new Vector3(0f, y, 0f);

		var alpha = t < 0.5f ? 1f : 1f - (t - 0.5f) * 2f;
		foreach (var mesh in GetComponentsInChildren<tk2dTextMesh>(true))
		{
			var c = mesh.color;
			c.a = alpha;
			mesh.color = c;
		}

		if (t >= 1f)
		{
			m_playing = false;
			Destroy(gameObject);
		}
	}
}
