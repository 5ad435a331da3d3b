/*
 * Formats the value found at one path and writes it into the first text component found on the
 * object. The components are looked up once in AwakeImpl, and only Refresh pushes new text.
 */
namespace President.Binders {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Writes the value at its path, through its format, into the text of its object (its
	/// TextMeshHelper, else its tk2dTextMesh, else its TextMesh).
	/// </summary>
	public class TextBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;

		[SerializeField]
		protected string m_format = "{0}";

		protected TextMesh m_textMesh;
		protected tk2dTextMesh m_tk2dTextMesh;
		protected TextMeshHelper m_textMeshHelper;

		public override IEnumerable<string> GetTargets()
		{
			// The one path this binder reads.
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_textMeshHelper = GetComponent<TextMeshHelper>();
			m_tk2dTextMesh = GetComponent<tk2dTextMesh>();
			m_textMesh = GetComponent<TextMesh>();
		}

		public void Set(string path, string format)
		{
			m_targetPath = path;
			// Only stores the path and format; the shown text changes at the next Refresh.
			m_format = format;
		}

		protected virtual string GetText()
		{
			var value = GetValue(m_targetPath);
			// An empty format falls back to ToString, or to empty text for null; otherwise the
			// value fills the format, so with the default "{0}" the value 5 shows as "5".
			return string.IsNullOrEmpty(m_format) ? (value != null ? value.ToString() : string.Empty) : string.Format(m_format, value);
		}

		public override void Refresh()
		{
			var text = GetText();

			// Only one component is written, in the order helper, tk2d, TextMesh; any others on
			// the object keep their text.
			if (m_textMeshHelper != null)
			{
				m_textMeshHelper.SetText(text, string.Empty);
			}
			else if (m_tk2dTextMesh != null)
			{
				m_tk2dTextMesh.SetText(text, string.Empty);
			}
			else if (m_textMesh != null)
			{
				m_textMesh.SetText(text, string.Empty);
			}
		}
	}
}
