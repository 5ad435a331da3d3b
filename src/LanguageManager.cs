using System;
using UnityEngine;

namespace President
{
	/// <summary>
	/// The language the game shows: the one chosen at start-up (GameUI.languageID, kept in the
	/// "language-id" preference), English when none is known.
	/// </summary>
	public class LanguageManager : Singleton<LanguageManager>
	{
		public Language currentLanguage
		{
			get
			{
				var id = GameUI.languageID;
				if (string.IsNullOrEmpty(id))
				{
					id = PlayerPrefs.GetString("language-id");
				}

				Language language;
				return Enum.TryParse(id, out language) ? language : Language.en;
			}
		}
	}
}
