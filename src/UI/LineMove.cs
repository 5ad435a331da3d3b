/*
 * Moves a single-line TextMesh sideways when its text is wider than twice maxTextWidth, so the
 * text runs past its anchor and its far end stays in view. Awake stores the starting local
 * position and the anchor, and Update calls Process every frame. Process adds up the glyph widths
 * and places the object relative to that stored position. The gizmo draws the 2*maxTextWidth
 * window next to the anchor, ignoring local scale.
 */
using UnityEngine;
using System.Text;
using System.Linq;

namespace President.UI {
	// テキストをアンカーのところからスクロールさせる
	public class LineMove : MonoBehaviour {
		/// <summary>
		/// Half of the visible width; overflow is measured against maxTextWidth * 2.
		/// </summary>
		public float maxTextWidth;	// テキストの最大長(unit)
		TextAnchor m_anchor;	// アンカー
		/// <summary>
		/// All shifts are applied to this position taken in Awake, so a repeated Process does not
		/// add up offsets.
		/// </summary>
		Vector3 m_defaultPosition = Vector3.zero;	// 基本ポジション
		TextMesh textMesh;
		tk2dTextMesh tk2dTextMesh;
		/// <summary>
		/// The divisor that turns characterSize into a scale for glyph pixel widths, the same /10
		/// used by LineBreak.
		/// </summary>
		float m_calcVariable = 10.0f;
		public bool isLeftAnchor {
			get {
				return m_anchor == TextAnchor.UpperLeft || m_anchor == TextAnchor.MiddleLeft || m_anchor == TextAnchor.LowerLeft;
			}
		}
		public bool isRightAnchor {
			get {
				return m_anchor == TextAnchor.UpperRight || m_anchor == TextAnchor.MiddleRight || m_anchor == TextAnchor.LowerRight;
			}
		}
		public bool isCenterAnchor {
			get {
				return !isLeftAnchor && !isRightAnchor;
			}
		}

		void OnDrawGizmosSelected() {
			Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(transform.localScale).inverse;	// ローカルスケールを無視する
			Gizmos.color = Color.blue;

			var textMesh = GetComponent<TextMesh>();
			var tk2dTextMesh = GetComponent<tk2dTextMesh>();
			float calcVariable = 0.0f;
			// +1 for Left, 0 for Center, -1 for Right moves the 10-unit-tall box so that it starts
			// at the pivot on the side the text grows to.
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
			m_defaultPosition = transform.localPosition;
			if (textMesh == null) {
				tk2dTextMesh = GetComponent<tk2dTextMesh> ();
				// With no TextMesh the anchor comes from the tk2dTextMesh, so at least one of the
				// two components must be present.
				m_anchor = tk2dTextMesh.anchor;
			} else {
				m_anchor = textMesh.anchor;
			}
		}
		//-----------------------
		// テキストが最大幅を超える場合、アンカーに応じて位置をずらす
		//-----------------------
		public void Process() {
			float resultWidth = 0;
			CharacterInfo ci;
			if (textMesh == null) {
				return;
			}
			Font font = textMesh.font;
			// With characterSize 1, a glyph 30 pixels wide counts as 3 units.
			float calcVariable = (textMesh == null ? 10 : textMesh.characterSize) / m_calcVariable;
			StringBuilder builder = new StringBuilder();
			MarkupText parsed = new MarkupText( textMesh == null ? tk2dTextMesh.text : textMesh.text );
			var tokens = parsed.GetTokens ().Where (x => x.length > 0).ToList ();
			foreach (var token in tokens) {
				// On a missing glyph it requests every untagged character at the mesh's size and
				// style, then looks up the glyph again.
				if (!font.GetCharacterInfo(token.GetChar(), out ci)) {
					Logging.Debug ("text.lineMove", string.Format("'{0}' is not contained in font texture.", token.GetChar()));
					textMesh.font.RequestCharactersInTexture(parsed.GetStringWithoutTag(), textMesh.fontSize, textMesh.fontStyle);
					textMesh.font.GetCharacterInfo(token.GetChar(), out ci, textMesh.fontSize, textMesh.fontStyle);
				}
				resultWidth += (float)((ci.width)) * calcVariable;
				token.Emit (builder);
			}
			// 一行に収まらない
			if (resultWidth > maxTextWidth * 2) {
				// With maxTextWidth 5 and a text width of 14, the overflow is 4. Left-anchored
				// text moves 4 units left, right-anchored text moves 4 units right, and centred
				// text stays where it is.
				var differenceWidth = resultWidth - maxTextWidth * 2;
				if (isLeftAnchor) {	// 左
					transform.localPosition = m_defaultPosition + Vector3.left * differenceWidth;
				} else if (isRightAnchor) {	// 右
					transform.localPosition = m_defaultPosition + Vector3.right * differenceWidth;
				}
			} else {
				// Text that fits is put back at the stored position, which undoes any earlier
				// shift.
				transform.localPosition = m_defaultPosition;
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
