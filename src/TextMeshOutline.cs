/*
 * Setup copies the helper's text mesh settings into one child TextMesh per offset, destroying any
 * copies left from an earlier Setup, and Place moves each copy to its offset times the amount.
 * After that, SetAmount, SetColor and SetText update the copies without rebuilding them. The
 * copies keep the text they were made with, so SetText has to be called whenever the source text
 * changes.
 */
using UnityEngine;

/// <summary>
/// The outline (or shadow) of a TextMeshHelper's text: copies of the text mesh just behind it,
/// offset around it by the amount (one copy below right for a shadow, eight around for an outline).
/// </summary>
public class TextMeshOutline : MonoBehaviour
{
	private static readonly Vector2[] s_outlineOffsets =
	{
		new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1),
		new Vector2(-1, 0), new Vector2(1, 0),
		new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1),
	};
	private static readonly Vector2[] s_shadowOffsets = { new Vector2(1, -1) };

	private TextMesh[] m_copies = new TextMesh[0];
	private Vector2[] m_offsets = s_outlineOffsets;
	private float m_amount = 1f;
	private Color m_color = Color.black;

	public void Setup(TextMeshHelper helper)
	{
		var source = helper.textMesh;
		// With no source mesh, Setup returns early and leaves the old copies and offsets as they
		// were.
		if (source == null) return;

		m_offsets = helper.textEffect == TextMeshHelper.Effect.SHADOW ? s_shadowOffsets : s_outlineOffsets;
		foreach (var copy in m_copies)
		{
			if (copy != null) Destroy(copy.gameObject);
		}

		m_copies = new TextMesh[m_offsets.Length];
		for (int i = 0; i < m_offsets.Length; i++)
		{
			var go = new GameObject("Outline");
			go.layer = gameObject.layer;
			go.transform.parent = transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			var copy = go.AddComponent<TextMesh>();
			copy.font = source.font;
			copy.fontSize = source.fontSize;
			copy.fontStyle = source.fontStyle;
			copy.characterSize = source.characterSize;
			copy.lineSpacing = source.lineSpacing;
			copy.anchor = source.anchor;
			copy.text = source.text;
			// Copies take the stored color, so a color set with SetColor before Setup still
			// applies.
			copy.color = m_color;
			m_copies[i] = copy;
		}
		Place();
	}

	public void SetAmount(float amount)
	{
		m_amount = amount;
		Place();
	}

	public void SetColor(Color color)
	{
		m_color = color;
		foreach (var copy in m_copies)
		{
			if (copy != null) copy.color = color;
		}
	}

	public void SetText(string text)
	{
		foreach (var copy in m_copies)
		{
			if (copy != null) copy.text = text;
		}
	}

	private void Place()
	{
		for (int i = 0; i < m_copies.Length; i++)
		{
			if (m_copies[i] == null) continue;
			// Copies and offsets line up by index. With an amount of 2, the shadow copy lands at
			// (2, -2, 0.01) and the first outline copy at (-2, -2, 0.01).
			var offset = m_offsets[i] * m_amount;
			m_copies[i].transform.localPosition = new Vector3(offset.x, offset.y, 0.01f);
		}
	}
}
