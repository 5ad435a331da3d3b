using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 報酬一つの表示 ViewModel (アイコン・名前・数)
	/// </summary>
	public class BattleRewardViewModel : ViewModel
	{
		readonly Reward m_reward;
		readonly UserModel m_user;

		public BattleRewardViewModel(Reward reward, UserModel user)
		{
			m_reward = reward;
			m_user = user;
		}

		public Reward reward { get { return m_reward; } }
		public SpriteRepresentation icon { get { return m_reward.GetIcon(); } }
		public string name { get { return m_reward.GetRewardName(); } }

		/// <summary>
		/// The amount this user gets, which may differ from the base value.
		/// </summary>
		public int value { get { return m_reward.GetAmount(m_user); } }
	}
}
