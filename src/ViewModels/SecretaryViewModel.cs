/*
 * Describes how the company's secretary appears in a speech bubble: which side, which expression,
 * and the model, icon, name and description taken from the CompanyDef. isLeft is simply the
 * opposite of isRight.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 吹き出しで話す秘書の ViewModel。会社の秘書を、気分 ("Positive" / "Negative") の表情で左右どちらかに出す
	/// </summary>
	public class SecretaryViewModel : ViewModel
	{
		readonly CompanyDef m_company;

		public SecretaryViewModel(bool isRight, CompanyDef company, string feeling)
		{
			this.isRight = isRight;
			m_company = company;
			// Kept exactly as passed; nothing here checks its value.
			this.feeling = feeling;
		}

		public bool isRight { get; private set; }
		public bool isLeft { get { return !isRight; } }

		/// <summary>
		/// The expression the secretary model plays.
		/// </summary>
		public string feeling { get; private set; }

		public string secretaryModelName { get { return m_company.secretaryModelName; } }

		public SpriteRepresentation secretaryIcon
		{
			get { return SpriteRepresentation.Specialist(m_company.secretaryIconName); }
		}

		public string companyName { get { return m_company.name; } }
		public string description { get { return m_company.description; } }
	}
}
