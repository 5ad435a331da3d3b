/*
 * Shows which company's president came back during an attack. It reads the company name, looks up
 * the president icon among specialist sprites, and looks up the logo among UI sprites by the names
 * in the CompanyDef.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 攻撃中に街の持ち主が戻ってきた知らせの ViewModel。持ち主の会社の社長を見せる
	/// </summary>
	public class AttackOwnerLoginViewModel : ViewModel
	{
		readonly CompanyDef m_company;

		public AttackOwnerLoginViewModel(CompanyDef company)
		{
			m_company = company;
		}

		public string companyName { get { return m_company.name; } }

		public SpriteRepresentation presidentIcon
		{
			get { return SpriteRepresentation.Specialist(m_company.presidentIconName); }
		}

		public SpriteRepresentation logo
		{
			get { return SpriteRepresentation.UI(m_company.logoIcon); }
		}
	}
}
