/*
 * Wraps one Reward for display; the icon and name are asked of the Reward on every read, and the
 * value is passed through.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// ミッション報酬一つの表示 ViewModel
	/// </summary>
	public class MissionRewardViewModel : ViewModel
	{
		readonly Reward m_reward;

		public MissionRewardViewModel(Reward reward)
		{
			m_reward = reward;
		}

		public Reward reward { get { return m_reward; } }
		public SpriteRepresentation icon { get { return m_reward.GetIcon(); } }
		public string name { get { return m_reward.GetRewardName(); } }
		public int value { get { return m_reward.value; } }
	}
}
