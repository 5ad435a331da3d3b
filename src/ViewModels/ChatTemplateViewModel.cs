using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// チャットの定型文 ViewModel。押した定型文をそのまま送る
	/// </summary>
	public class ChatTemplateViewModel : ViewModel
	{
		readonly ChatDef m_template;

		/// <summary>
		/// isMulti picks the templates of a match; otherwise those of a visit.
		/// </summary>
		public ChatTemplateViewModel(bool isMulti)
		{
			m_template = (isMulti ? ChatDef.multi : ChatDef.social).Value;
		}

		public ChatDef template { get { return m_template; } }

		public List<string> templates
		{
			get { return m_template.templates == null ? new List<string>() : m_template.templates.Select(t => (string)t).ToList(); }
		}

		public int GetNumTemplates()
		{
			return m_template.templates == null ? 0 : m_template.templates.Length;
		}

		/// <summary>
		/// 定型文を送る (引数は定型文の番号)
		/// </summary>
		void OnSelectTemplate(object index)
		{
			var i = (int)index;
			if (i < 0 || i >= GetNumTemplates()) return;
			Session.current.user.SendMessageToFriend((string)m_template.templates[i]);
		}
	}
}
