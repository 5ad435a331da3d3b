/*
 * Formats the value at m_targetPath with m_format and sends the result to a TextSpeechBox on the
 * same GameObject. Set lets code replace the path and the format.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// テキストスピーチに値を流し込む
	/// </summary>
	public class TextSpeechBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;

        [SerializeField]
        private string m_format = "{0}";

        private string m_currentText = string.Empty;
    	
		protected TextSpeechBox m_speechBox;
	
		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_speechBox = GetComponent<TextSpeechBox>();
		}

		public void Set(string path, string format)
		{
			m_targetPath = path;
			m_format = format;
		}

        protected virtual string GetText()
        {
            return string.Format(m_format, GetValue(m_targetPath));
        }
		
		public override void Refresh()
		{
			var txt = GetText();
            // Text is sent only when it differs from the last one sent, so repeated Refresh calls
            // with the same value do not restart the box; because m_currentText starts empty, a
            // first result that is also empty is never sent.
            if(m_speechBox && m_currentText != txt) {
                m_speechBox.RefreshSize();
				m_speechBox.SetText(txt, true, false);
                m_currentText = txt;
            }
		}
	}
}
