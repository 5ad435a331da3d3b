/*
 * Presents an AttackFinishModel after an attack: stars, coin and develop points gained, the
 * remaining attack count and the mission rewards.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Apis;

namespace President.ViewModels
{
	/// <summary>
	/// ライバル都市への攻撃の結果 ViewModel
	/// </summary>
	public class AttackResultViewModel : BasicViewModel
	{
		readonly AttackFinishModel m_model;

		/// <summary>
		/// 自分の街に帰る
		/// </summary>
		public event Command OnOk = () => { };

		public AttackResultViewModel(AttackFinishModel model)
		{
			m_model = model;
		}

		public int stars { get { return m_model.stars; } }
		public int coin { get { return m_model.coin; } }
		public int developPoint { get { return m_model.developPoint; } }
		public int attackableCount { get { return m_model.attackableCount; } }

		public IEnumerable<MissionRewardViewModel> rewards
		{
			// Deferred: each enumeration wraps the rewards in new view models.
			get { return m_model.rewards.Select(r => new MissionRewardViewModel(r)); }
		}
	}
}
