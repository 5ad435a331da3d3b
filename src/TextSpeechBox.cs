/*
 * Reveals a speech-bubble message one character at a time. SetText optionally trims and converts
 * the text, clears both text meshes, sets the animator's side flags and parses the text into
 * MarkupText. It then starts an iTween value named "speech" that calls UpdateHandler with rising
 * character counts and calls SkipSpeech when it finishes. UpdateHandler writes the visible prefix
 * to the active mesh and keeps the animator's lineNum in step. SkipSpeech ends the speech, shows
 * the next icon and raises OnComplete, and OnDisable also calls it.
 */
using UnityEngine;
using System.Text;
using System;
using System.Linq;

public class TextSpeechBox : MonoBehaviour {
	President.UI.MarkupText Text;

	[SerializeField]
	public bool emoticonEnabled;

	[SerializeField]
	float m_charPerSec = 0.1f;

	[SerializeField]
	TextMesh m_textMesh;

	[SerializeField]
	TextMesh m_emoticonTextMesh;

	[SerializeField]
	bool m_includeEmoticon;

	[SerializeField]
	GameObject m_rightEdge;
    
	[SerializeField]
	GameObject m_leftEdge;

	[SerializeField]
	GameObject m_nextIcon;

	[SerializeField]
	bool m_isPlaySound = true;

	[SerializeField]
	float m_delay;

	[SerializeField]
	int m_offsetLineNum;

	[SerializeField]
	int beforeWordsAnime;

	public int Length;

	[SerializeField]
	bool m_trimText;

	[SerializeField]
	int m_maxCharasPerLine;

	[SerializeField]
	int m_maxLines;

	public event Action OnComplete;

	Animator m_animator;
    
	/// <summary>
	/// Last rounded-up tween value handled; SetText resets it to -1 so the first update at 0 still
	/// draws.
	/// </summary>
	int m_lastValue;

	bool m_dontWait;

	StringBuilder m_builder = new StringBuilder();

	StringBuilder m_tempBuilder = new StringBuilder();

	public bool isSpeech { get; private set; }

	/// <summary>
	/// The emoticon mesh is used only when the converted text contained emoticons.
	/// </summary>
	TextMesh targetTextMesh { get { return !m_includeEmoticon? m_textMesh: m_emoticonTextMesh; } }

	void OnDisable() {
		iTween.Stop( gameObject, "speech" );

		SkipSpeech();
	}

	/// <summary>
	/// With a LineBreak component, wraps to m_maxLines and, if text was cut, drops trailing
	/// characters until their width covers "..." and then appends it. Otherwise it hard-wraps at
	/// m_maxCharasPerLine, skipping control characters.
	/// </summary>
	string TrimText(string text){
		var lineBreak = m_textMesh.GetComponent<President.UI.LineBreak>();

		if( lineBreak != null ){
			var str = lineBreak.GetProcessedText( text, text, m_maxLines );
			// Each wrapped line adds one break character, so a length mismatch after subtracting
			// them means text was cut.
			if( str.Length - (lineBreak.textLines - 1) != text.Length ){
				lineBreak.GetProcessedText( "...", string.Empty, int.MaxValue );
				var width = lineBreak.textWidth;

				var i = 0f;
				var num = 0;
				// With "..." 12 wide and trailing characters 5 wide each, three are removed (5,
				// 10, 15).
				while( i < width ){
					lineBreak.GetProcessedText( str[str.Length - 1 - num].ToString(), string.Empty, int.MaxValue );
					i += lineBreak.textWidth;
					num++;
				}		
				str = str.Substring( 0, str.Length - num ) + "...";
			}

			return str;
		}
		// Room for every line's characters plus a break each, and for the ellipsis.
		var cs = new char[m_maxLines * (m_maxCharasPerLine + 1) + 4];

		int index = 0;

		int j = 0;
		int ci = 0;
		int lineCount = 0;
		for (index = 0; index < text.Length; index++) {
			char c = text[index];

			if( char.IsControl( c )){
				continue;
			}
			cs[ci++] = c;
			j++;
			// With 10 per line and 2 lines, the 20th kept character ends the loop without adding a
			// break.
			if (j == m_maxCharasPerLine) {
				if( ++lineCount == m_maxLines ){
					break;
				}
				cs[ci++] = '\n';
				j = 0;
			}
		}
		// The index stops before the last character only when the line limit cut the text.
		if (index < text.Length - 1) {
			cs[ci++] = '.';
			cs[ci++] = '.';
			cs[ci++] = '.';
		}
		// Drops a break left at the end when the text filled a line exactly.
		if( ci > 0 && cs[ci - 1] == '\n' ){
			ci--;
		}
		return new string( cs, 0, ci  );
	}

	public void SetText( string text, bool dontWait, bool isRight ){
		if (m_trimText) {
			text = TrimText( text );
		}
		// Conversion happens after trimming, so TrimText counted each escaped "\n" as two ordinary
		// characters.
		text = text.Replace ("\\n", "\n");
		m_dontWait = dontWait;
		m_animator = GetComponent<Animator>();

		if (m_nextIcon) {
			m_nextIcon.SetActive(false);
		}

		if (m_animator) {
			if( isRight ){
				if( gameObject.activeInHierarchy ) m_animator.SetBool( "isRight", true );
				if( m_rightEdge ) m_rightEdge.SetActive( true );
				if( m_leftEdge ) m_leftEdge.SetActive( false );
			} else {
				if( gameObject.activeInHierarchy ) m_animator.SetBool( "isLeft", true );
				if( m_rightEdge ) m_rightEdge.SetActive( false );
				if( m_leftEdge ) m_leftEdge.SetActive( true );
			}

			if( gameObject.activeInHierarchy ) m_animator.SetInteger( "lineNum", m_offsetLineNum + 1 );
		}

		isSpeech = true;
		m_lastValue = -1;
		m_textMesh.SetText( string.Empty, string.Empty );
		if( m_emoticonTextMesh != null ){
			m_emoticonTextMesh.SetText( string.Empty, string.Empty );
		}
		m_includeEmoticon = false;

		if( emoticonEnabled ){
			// May rewrite the text and decides which mesh targetTextMesh returns.
			text = EmoticonManager.ConvertEmoticonText(m_emoticonTextMesh, text, out m_includeEmoticon, 2f );
		}

		Text = new President.UI.MarkupText( text );

		Length = Text.length;

		// The "speech" name lets OnDisable and UpdateHandler stop this tween.
		iTween.ValueTo( gameObject, iTween.Hash(
		"name", "speech",
		"from", 0,
		"to", Length,
		"time", Length * m_charPerSec,
		"delay", m_delay,
		"easetype", iTween.EaseType.linear,
		"onupdate", "UpdateHandler",
		"oncomplete", "SkipSpeech",
		"oncompletetarget", gameObject ));
	}

	public void UpdateHandler( float value ){
		// Rounding up plus the m_lastValue check handles each character count once, with one talk
		// sound per step.
		var i = Mathf.CeilToInt(value);
		if (m_lastValue >= i) {
			return;
		}
		if (m_isPlaySound)
			Singleton<SoundManager>.I.PlaySE( "004_e_talk", -1f, 0, false );
		m_lastValue = i;

		string shownText = string.Empty;
		string measuredText = string.Empty;
		m_builder.Length = 0;
		Text.Emit( m_builder, i );
		shownText = m_builder.ToString();

		var fullText = Text.ToString();
		m_tempBuilder.Length = 0;
		Text.Emit( m_tempBuilder, i + beforeWordsAnime );
		measuredText = m_tempBuilder.ToString();

		// After SkipSpeech, a late update stops the tween, shows the whole text and counts lines
		// on the full text.
		if( isSpeech ){
			targetTextMesh.SetText( shownText, fullText );
		} else {
			iTween.Stop( gameObject, "speech" );
			targetTextMesh.SetText( Text.ToString(), string.Empty );
			measuredText = fullText;
		}

		if (m_animator && Text.length >= i ) {
			var lineNum = targetTextMesh.GetTextLineNum(measuredText, fullText);
			m_animator.SetInteger( "lineNum", lineNum + 1 + m_offsetLineNum );
		}
	}

	public void SkipSpeech(){
		isSpeech = false;

		if (m_animator) {
            // Counts newline characters in the displayed text, so the bubble is sized to its final
            // line count.
            m_animator.SetInteger("lineNum", targetTextMesh.text.ToString().Count(p => p == '\n') + 1 + m_offsetLineNum);
            m_animator.SetBool( "skip", true );
		}

		if (m_nextIcon) {
			m_nextIcon.SetActive(!m_dontWait);
		}

		// Runs both when the tween completes and whenever the component is disabled.
		President.ActionExtensions.SafeInvoke( OnComplete );
	}

	public void RefreshSize(){
		if (m_animator) {
			m_animator.Play("MobMessage 1" );
		}
	}
}
