/*
 * Wraps a TextMesh's text so that no line is wider than twice maxTextWidth, inserting line-break
 * tokens into the MarkupText token stream. GetProcessedText measures each character with the
 * mesh's font, wraps whole words for non-Japanese text and single characters for Japanese, and
 * records the resulting width, height and line count. Process writes the wrapped text back into
 * the mesh. Update calls Process whenever the mesh text differs from both the last input and the
 * last output. The editor gizmo also runs Process and then draws the wrapping box.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace President.UI {
	/**
	 * テキストの幅を最大幅で折り返す
	 **/
	public class LineBreak : MonoBehaviour {
		/// <summary>
		/// textWidth, textHeight and textLines are set only by GetProcessedText and describe its
		/// most recent result.
		/// </summary>
		public float textWidth {get; private set;}
		public float textHeight {get; private set;}
		public int textLines {get; private set;}
		TextMesh m_textMesh;
		/// <summary>
		/// Half of the allowed line width: every wrap check compares against maxTextWidth * 2.
		/// </summary>
		public float maxTextWidth;	// テキストの最大長(unit)
		/// <summary>
		/// The last output and the last input; Update compares the mesh text with both, so the
		/// wrapped text it wrote itself does not start another pass.
		/// </summary>
		string m_processedText; // 処理済みテキスト
		string m_beforeText; // 前のテキスト
		[SerializeField]
		int m_defaultFontSize = 64; // デフォルトのフォントサイズ

		void OnDrawGizmosSelected() {
			Gizmos.matrix = transform.localToWorldMatrix;
			Gizmos.color = Color.blue;

			var textMesh = GetComponent<TextMesh>();
			if (textMesh == null) {
				return;
			}

			var anchor = Vector2.zero;
			// The box's centre is moved by one half-width toward the side the text grows to, so
			// for a Left anchor the 2*maxTextWidth box spans from the pivot to the right.
			if (textMesh.anchor.ToString().EndsWith ("Left")) {
				anchor.x = 1.0f;
			} else if (textMesh.anchor.ToString().EndsWith ("Center")) {
				anchor.x = 0.0f;
			} else if (textMesh.anchor.ToString().EndsWith ("Right")) {
				anchor.x = -1.0f;
			}
			
			// ルートノードのスケールが1以外の場合にerrorが出る
			if (textMesh.anchor.ToString().StartsWith ("Upper")) {
				anchor.y = -1.0f;
			} else if (textMesh.anchor.ToString().StartsWith ("Middle")) {
				anchor.y = 0.0f;
			} else if (textMesh.anchor.ToString().StartsWith ("Lower")) {
				anchor.y = 1.0f;
			}
			
			// Running Process here rewrites the mesh text while the object is selected in the
			// editor, and it refreshes textHeight before the box is drawn.
			Process(textMesh.text);
			Gizmos.DrawWireCube (Vector3.right * maxTextWidth * anchor.x + Vector3.up * textHeight * anchor.y / 2, new Vector3 (maxTextWidth * 2, textHeight, 0.0f));
		}

		// テキストメッシュ
		protected TextMesh textMesh {
			get {
				if (!m_textMesh) {
					m_textMesh = GetComponent<TextMesh> ();
				}
				return m_textMesh;
			}
		}

		void Start () {
			m_beforeText = string.Empty;
		}
		//----------------------------
		// 折り返しなどを行わない言語か
		//----------------------------
		bool prohibitionWords {
			get {
				// True for every language except Japanese, which switches the loop below to
				// whole-word wrapping.
				return Singleton<LanguageManager>.Instance.currentLanguage != Language.ja;
			}
		}
		//---------------------------
		// プロパティチェック後のテキストを返す
		//---------------------------
		public string GetProcessedText (string present, string referenceText = "", int maxLine = int.MaxValue) {
			// 渡された文字列が空文字や因数より短い
			if (string.IsNullOrEmpty(referenceText) || referenceText.Length < present.Length) {
				// Widths are looked up by token position in the reference text, so it falls back
				// to present when it is empty or shorter.
				referenceText = present;
			}
			// フォントサイズが指定されていなかったらデフォルトのフォントサイズ
			int fontSize = textMesh.fontSize == 0 ? m_defaultFontSize : textMesh.fontSize;
			// 入力されたもの
			MarkupText parsedPresent = new MarkupText(present);
			MarkupText.Token[] tokens = parsedPresent.GetTokens().ToArray();
			MarkupText reference = new MarkupText(referenceText);
			MarkupText.Token[] refTokens = reference.GetTokens().ToArray();
			// 参照テキストの段階でのトークン
			float[] refTokenWidth = refTokens.Select<MarkupText.Token, float>(token => {
				if (token.isLineBreak || token.length == 0) {
					return 0.0f;
				}
				CharacterInfo ci;
				if (!textMesh.font.GetCharacterInfo(token.GetChar(), out ci, textMesh.fontSize, textMesh.fontStyle)) {
					Logging.Debug ("text.linebreak", string.Format("'{0}' is not contained in font texture.", token.GetChar()));
					textMesh.font.RequestCharactersInTexture(parsedPresent.GetStringWithoutTag(), textMesh.fontSize, textMesh.fontStyle);
					textMesh.font.GetCharacterInfo(token.GetChar(), out ci, textMesh.fontSize, textMesh.fontStyle);
				}
				// A glyph 30 pixels wide with characterSize 1 measures 3 units. A missing glyph
				// triggers one request for the whole untagged string, then a second lookup.
				return (ci.width * textMesh.characterSize) / 10;
			}).ToArray();
			float[] tokenWidthRemain = new float[refTokens.Length];
			float remainWidth = 0.0f;
			// Scans backward, summing widths until a space or line break. For "ab cd" each 1 unit
			// wide, the entries are a=2, b=1, space=0, c=2, d=1, the width from each token to the
			// end of its word.
			for (int index = (refTokens.Length - 1); index >= 0; index--) {
				var token = refTokens [index];
				if (token.isLineBreak || token.isSpace) {
					remainWidth = 0.0f;
				} else {
					remainWidth += refTokenWidth [index];
				}
				tokenWidthRemain [index] = remainWidth;
			}

			// 返すトークン群
			var resultTokens = new List<MarkupText.Token>();
			int lineCount = 0;
			var lineWidth = 0.0f;
			var resultWidth = 0.0f;
			bool isTheFirstWordInlineLonger = false;
			for (int i = 0; i < tokens.Length; i++) {
				// lineCount counts breaks, so the loop stops once maxLine + 1 lines have been
				// produced.
				if (lineCount > maxLine) {
					break;
				}
				var token = tokens [i];
				float widthRemain = tokenWidthRemain [i];
				float tokenWidth = refTokenWidth [i];
				if (!token.isLineBreak) {
					// 1行の最初にUI::maxTextWidth*2を超えた場合最初の文字で改行して一行余計に改行される。文字幅の描画が重いと時間がかかり画面のラグに繋がるので対策
					if (prohibitionWords && lineWidth == 0 && widthRemain > maxTextWidth * 2) {
						isTheFirstWordInlineLonger = true;
					}
					var calcWidth = prohibitionWords ? widthRemain : tokenWidth;
					if (isTheFirstWordInlineLonger) {
						calcWidth = tokenWidth;
					}
					// In word mode calcWidth is the rest of the word, so the break is placed
					// before a word that would not fit. The new line then starts with this token's
					// own width.
					if (lineWidth + calcWidth > maxTextWidth * 2) {
						lineCount++;
						resultTokens.Add(MarkupText.GetLineBreakToken());
						lineWidth = tokenWidth;
						isTheFirstWordInlineLonger = prohibitionWords && widthRemain > maxTextWidth * 2;
						resultTokens.Add(token);
						continue;
					} else {
						lineWidth += tokenWidth;
						if (resultWidth < lineWidth) {
							resultWidth = lineWidth;
						}
					}
				} else {
					// Existing breaks are kept and reset the running width.
					lineCount++;
					lineWidth = 0.0f;
					isTheFirstWordInlineLonger = false;
				}
				resultTokens.Add (token);
			}

			var resultBuilder = new StringBuilder ();
			resultTokens.ForEach (x => x.Emit(resultBuilder));
			m_processedText = resultBuilder.ToString();
			m_beforeText = present;
			if (lineCount == 0 || textWidth > resultWidth) {
				textWidth = resultWidth;
			}
			textLines = lineCount + 1;

			float lineHeight = (textMesh.characterSize * fontSize) / 10;
			// With characterSize 1, fontSize 64, lineSpacing 1 and two breaks: 6.4 + 6.4 * 1 * 2 *
			// 2 = 32 units.
			textHeight = lineHeight + lineHeight * textMesh.lineSpacing * 2 * lineCount;

			return m_processedText;
		}
		//-----------------------
		// プロパティチェックを行う
		//-----------------------
		public void Process (string present) {
			textMesh.text = GetProcessedText (present, string.Empty, int.MaxValue);
		}

		void Update() {
			string presentMesh = textMesh.text;
			// Skips the pass when the text is the same as the last input or the last wrapped
			// output.
			if (m_beforeText == presentMesh || m_processedText == presentMesh) {
				return;
			}
			Process (presentMesh);
		}
	}
}
