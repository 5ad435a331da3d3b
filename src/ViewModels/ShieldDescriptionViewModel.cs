/*
 * Exposes one StoreShieldDef for display, reading its title, description and asset on each get,
 * and turning its minutes into a TimeSpan that is passed to LanguageHelper.FormatTimeSpan with 3.
 */
using System;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// シールドの説明 ViewModel
	/// </summary>
	public class ShieldDescriptionViewModel : BasicViewModel
	{
		readonly StoreShieldDef m_def;

		public ShieldDescriptionViewModel(StoreShieldDef def)
		{
			m_def = def;
		}

		public string title { get { return m_def.title; } }
		public string description { get { return m_def.description; } }
		public string time { get { return LanguageHelper.FormatTimeSpan(TimeSpan.FromMinutes(m_def.minutes), 3); } }
		public SpriteRepresentation sprite { get { return SpriteRepresentation.Common(m_def.asset); } }
	}
}
