using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ビルのパッシブスキル一つの ViewModel (定義だけで、持ち主のないビル向け)
	/// </summary>
	public class SkillDefViewModel : ViewModel
	{
		protected readonly BuildingPassiveSkill m_skill;

		/// <summary>
		/// hasError marks a skill after the first, which the info window shows apart.
		/// </summary>
		public SkillDefViewModel(BuildingPassiveSkill skill, bool hasError)
		{
			m_skill = skill;
			this.hasError = hasError;
		}

		public BuildingPassiveSkill skill { get { return m_skill; } }
		public bool hasError { get; private set; }
		public string description { get { return m_skill.GetSkillDescription(); } }

		/// <summary>
		/// The building level that unlocks the skill.
		/// </summary>
		public int level { get { return m_skill.level; } }
		public string levelText { get { return "Lv." + m_skill.level; } }
	}
}
