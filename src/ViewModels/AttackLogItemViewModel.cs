/*
 * Wraps one attack log record for a list row: the attacker, the coin and develop points, and the
 * time since the attack. It also holds the replay and revenge commands the row's buttons run.
 */
using System;
using President.Models;
using President.Models.Apis.Attack;
using President.Views;

namespace President.ViewModels
{
	/// <summary>
	/// 襲撃の記録一件の ViewModel。リプレイと仕返しのボタンを持つ
	/// </summary>
	public class AttackLogItemViewModel : ViewModel
	{
		readonly AttackLogModel m_model;

		/// <summary>
		/// リプレイ
		/// </summary>
		public Command OnReplay;

		/// <summary>
		/// 仕返し
		/// </summary>
		public Command OnRevenge;

		public AttackLogItemViewModel(AttackLogModel model, Command onReplay, Command onRevenge)
		{
			m_model = model;
			OnReplay = onReplay;
			OnRevenge = onRevenge;
			user = new UserViewModel(model.user);
		}

		public UserViewModel user { get; private set; }
		public string name { get { return m_model.user.name; } }
		public int coin { get { return m_model.coin; } }
		public int developPoint { get { return m_model.developPoint; } }

		/// <summary>
		/// How long ago the attack was.
		/// </summary>
		public string elapsed
		{
			// Recomputed on every read from TimeProvider's current time minus the attack time, so
			// the text ages while it is shown.
			get { return TimeFormatter.FormatTimeSpanForGameUI(TimeProvider.time - m_model.attackTime); }
		}
	}
}
