using UnityEngine;

/// <summary>
/// Lines up texts (and other parts) one after the other from the left, each as wide as it draws,
/// once one of them changed (RequestUpdate).
/// </summary>
public class TextMeshConcatenater : MonoBehaviour
{
	[SerializeField]
	private Transform[] m_parts = new Transform[0];
	[SerializeField]
	private float m_spacing;

	private bool m_requested = true;

	public void RequestUpdate()
	{
		m_requested = true;
	}

	private void LateUpdate()
	{
		if (!m_requested) return;
		m_requested = false;

		float x = 0f;
		foreach (var part in m_parts)
		{
			if (part == null || !part.gameObject.activeSelf) continue;

			var p = part.localPosition;
			p.x = x;
			part.localPosition = p;

			var renderer = part.GetComponent<Renderer>();
			var width = renderer != null ? renderer.bounds.size.x / Mathf.Max(transform.lossyScale.x, 1e-6f) : 0f;
			x += width + m_spacing;
		}
	}
}
