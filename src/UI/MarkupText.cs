using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace President.UI
{
	/// <summary>
	/// A text with rich-text tags (such as &lt;color=#ff0000&gt;...&lt;/color&gt;), cut into tokens:
	/// one per character, one per line break, one per tag. Tags take no room, so a part of the
	/// text can be shown character by character with its tags kept.
	/// </summary>
	public class MarkupText
	{
		private static readonly Regex s_tag = new Regex(@"\G</?[a-zA-Z]+(=[^<>]*)?>");

		public class Token
		{
			private readonly string m_text;

			public Token(string text, bool isTag)
			{
				m_text = text;
				this.isTag = isTag;
			}

			public bool isTag { get; private set; }

			public bool isLineBreak
			{
				get { return !isTag && m_text == "\n"; }
			}

			public bool isSpace
			{
				get { return !isTag && !isLineBreak && char.IsWhiteSpace(m_text[0]); }
			}

			/// <summary>
			/// The characters the token shows: 1, or 0 for a tag.
			/// </summary>
			public int length
			{
				get { return isTag ? 0 : 1; }
			}

			public char GetChar()
			{
				return isTag ? '\0' : m_text[0];
			}

			public void Emit(StringBuilder builder)
			{
				builder.Append(m_text);
			}

			public override string ToString()
			{
				return m_text;
			}
		}

		private readonly List<Token> m_tokens = new List<Token>();

		public MarkupText(string text)
		{
			text = text ?? string.Empty;
			for (int i = 0; i < text.Length;)
			{
				var tag = text[i] == '<' ? s_tag.Match(text, i) : Match.Empty;
				if (tag.Success)
				{
					m_tokens.Add(new Token(tag.Value, true));
					i += tag.Length;
				}
				else
				{
					m_tokens.Add(new Token(text[i].ToString(), false));
					i++;
				}
			}
		}

		public static Token GetLineBreakToken()
		{
			return new Token("\n", false);
		}

		public IEnumerable<Token> GetTokens()
		{
			return m_tokens;
		}

		/// <summary>
		/// The number of characters shown (tags not counted).
		/// </summary>
		public int length
		{
			get { return m_tokens.Sum(x => x.length); }
		}

		public string GetStringWithoutTag()
		{
			var builder = new StringBuilder();
			foreach (var token in m_tokens.Where(x => !x.isTag)) token.Emit(builder);
			return builder.ToString();
		}

		/// <summary>
		/// Appends the first count characters with every tag, so the tags stay paired.
		/// </summary>
		public void Emit(StringBuilder builder, int count)
		{
			var shown = 0;
			foreach (var token in m_tokens)
			{
				if (token.isTag)
				{
					token.Emit(builder);
				}
				else if (shown < count)
				{
					token.Emit(builder);
					shown++;
				}
			}
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			foreach (var token in m_tokens) token.Emit(builder);
			return builder.ToString();
		}
	}
}
