/*
 * Shrinks the object's local scale so that the widest line of its text fits within twice
 * maxTextWidth. For a Unity TextMesh it measures each line from font glyph widths, and for a
 * tk2dTextMesh from the x size of the mesh bounds. Awake and every Update call Process, which
 * redoes the work only when the text has changed since the last pass, tracked in
 * m_lastProcessedText. Text that fits is returned to unit scale.
 */
using UnityEngine;
using System.Linq;

namespace President.UI {
	// テキストメッシュの横に文字が収まらないとき縦横比を保ったまま縮小させる
	public class LineScale : MonoBehaviour {
		TextMesh textMesh;
		tk2dTextMesh tk2dTextMesh;
		public float maxTextWidth;	// テキストの最大長(unit)
		/// <summary>
		/// When true, only the width is shrunk and the height stays at 1, which squeezes the text
		/// horizontally.
		/// </summary>
		public bool Stretch;	// 引き伸ばすか
		/// <summary>
		/// Shared by both mesh paths, so an unchanged string skips the measuring and keeps the
		/// existing scale.
		/// </summary>
		string m_lastProcessedText; // 最後にProcess処理を行ったテキスト

		void OnDrawGizmosSelected() {
			Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(transform.localScale).inverse;	// ローカルスケールを無視する
			Gizmos.color = Color.blue;

			var textMesh = GetComponent<TextMesh>();
			var tk2dTextMesh = GetComponent<tk2dTextMesh>();
			float calcVariable = 0.0f;
			if ((textMesh != null && textMesh.anchor.ToString().EndsWith ("Left")) ||
				(tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Left"))) {
				calcVariable = 1.0f;
			} else if ((textMesh != null && textMesh.anchor.ToString().EndsWith ("Center")) ||
				(tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Center"))) {
				calcVariable = 0.0f;
			}
			if ((textMesh != null && textMesh.anchor.ToString().EndsWith ("Right")) ||
				(tk2dTextMesh != null && tk2dTextMesh.anchor.ToString().EndsWith("Right"))) {
				calcVariable = -1.0f;
			}
			Gizmos.DrawWireCube (Vector3.right * (maxTextWidth * calcVariable), new Vector3 (maxTextWidth * 2, 10.0f, 0.0f));
		}

		void Awake () {
			textMesh = GetComponent<TextMesh>();
			if (textMesh == null) {
				tk2dTextMesh = GetComponent<tk2dTextMesh> ();
			}
			Process ();
		}

		private void ProcessTextMesh() {
			float resultWidth = 0;
			float currentLineWidth = 0;
			string currentText = textMesh.text;
			if (m_lastProcessedText == currentText) {
				return;
			}
			m_lastProcessedText = currentText;
			MarkupText parsed = new MarkupText(currentText);
			foreach (MarkupText.Token token in parsed.GetTokens()) {
				// Each line is measured separately, and the widest one decides the scale.
				if (token.isLineBreak) {
					currentLineWidth = 0;	// 改行が入っていたら次の行の最大値
				} else if (token.length > 0) {
					CharacterInfo ci;
					if (!textMesh.font.GetCharacterInfo(token.GetChar(), out ci, textMesh.fontSize, textMesh.fontStyle)) {
						Logging.Debug ("text.linebreak", string.Format("'{0}' is not contained in font texture.", token.GetChar()));
					}
					// A missing glyph is only logged; ci keeps whatever the failed lookup left in
					// it.
					float charWidth = (ci.width * textMesh.characterSize) / 10;
					currentLineWidth += charWidth;
					if (currentLineWidth > resultWidth) {
						resultWidth = currentLineWidth;
					}
				}
			}
			// 指定した最大値を超える場合
			if (resultWidth > maxTextWidth * 2) {
				// With maxTextWidth 5 (limit 10) and a widest line of 12.5, ratio is 0.8, so x is
				// 0.8 and y is min(0.96, 1) = 0.96, about 20% less squeeze in height.
				var ratio = (maxTextWidth * 2) / resultWidth;
				transform.localScale = new Vector3(ratio, Stretch ? 1.0f : Mathf.Min(ratio * 1.2f, 1.0f), 1.0f);
			} else {
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
		}
		private void ProcessTk2dTextMesh() {
			string currentText = tk2dTextMesh.text;
			if (m_lastProcessedText == currentText) {
				return;
			}
			m_lastProcessedText = currentText;
			// The shared mesh's bounds are in local units before transform scale, so changing
			// localScale does not alter the next measurement.
			var meshWidth = GetComponent<MeshFilter> ().sharedMesh.bounds.size.x;
			if (meshWidth > maxTextWidth * 2) {
				var ratio = (maxTextWidth * 2) / meshWidth;
				transform.localScale = new Vector3(ratio, Stretch ? 1.0f : Mathf.Min(ratio * 1.2f, 1.0f), 1.0f);
			} else {
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
		}
		public void Process () {
			if (textMesh != null) {
				ProcessTextMesh ();
			} else if (tk2dTextMesh != null) {
				ProcessTk2dTextMesh ();
			}
		}

		void Update() {
			if (textMesh == null && tk2dTextMesh == null) {
				return;
			}
			Process ();
		}
	}
}
