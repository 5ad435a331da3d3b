// Stand-in for Unity's TextMesh, Font, CharacterInfo and FontStyle: the text mesh keeps its text settings,
// and a font answers glyph questions from the glyphs it holds. Nothing is drawn.
using System;

namespace UnityEngine {
	public enum FontStyle {
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
	}

	// One glyph of a font: the character, the size and style it was made at, and its advance width.
	public struct CharacterInfo {
		public int index;
		public int size;
		public FontStyle style;
		public float width;
	}

	public class Font : Object {
		public delegate void FontTextureRebuildCallback();

		public Font() {
			name = "";
		}

		public FontTextureRebuildCallback textureRebuildCallback { get; set; }

		// The glyphs the font holds.
		public CharacterInfo[] characterInfo { get; set; } = new CharacterInfo[0];

		// Finds the glyph for ch at that size (0 means any) and style; false if the font does not hold it.
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal) {
			foreach (var glyph in characterInfo) {
				if (glyph.index == ch && glyph.style == style && (size == 0 || glyph.size == 0 || glyph.size == size)) {
					info = glyph;
					return true;
				}
			}
			info = default(CharacterInfo);
			return false;
		}

		// Would render the characters into the font texture; the stand-in has no glyph source, so the set
		// of glyphs stays as it is.
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) {
		}
	}
}
