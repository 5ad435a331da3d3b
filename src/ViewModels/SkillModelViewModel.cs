using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 街のビルのパッシブスキル一つの ViewModel。解放されているか、いま効いているかを見せる
	/// </summary>
	public class SkillModelViewModel : SkillDefViewModel
	{
		readonly UserModel m_user;
		readonly BuildingModel m_building;

		/// <summary>
		/// hasError marks a skill that follows a locked one.
		/// </summary>
		public SkillModelViewModel(UserModel user, BuildingModel building, BuildingPassiveSkill skill, bool hasError) : base(skill, hasError)
		{
			m_user = user;
			m_building = building;
		}

		public bool isUnlocked { get { return m_skill.IsUnlocked(m_user, m_building); } }
		public bool isLocked { get { return !isUnlocked; } }
		public bool isAvailable { get { return m_skill.IsAvailable(m_user, m_building); } }
	}
}
