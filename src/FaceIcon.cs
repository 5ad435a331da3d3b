using UnityEngine;
using President;
using President.Grid;

/// <summary>
/// A player's avatar shown small in a list row: the visitor model stands at the icon.
/// </summary>
public class FaceIcon : MonoBehaviour
{
	[SerializeField] Transform m_locator;
	[SerializeField] float m_scale = 1f;

	public void Setup(Visitor visitor)
	{
		if (visitor == null) return;

		var t = visitor.transform;
		t.parent = m_locator != null ? m_locator : transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one * m_scale;
		visitor.gameObject.SetLayerRecursively(gameObject.layer);
		visitor.gameObject.SetActive(true);
	}
}
