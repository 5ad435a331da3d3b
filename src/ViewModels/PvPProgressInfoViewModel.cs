using System;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦の進み具合 ViewModel: 残り時間と、人口で見た自分の順位
	/// </summary>
	public class PvPProgressInfoViewModel : ViewModel
	{
		readonly UserModel m_user;

		public PvPProgressInfoViewModel(UserModel user)
		{
			m_user = user;
		}

		/// <summary>
		/// Seconds until the match ends.
		/// </summary>
		public int timeRemaining
		{
			get
			{
				var end = Session.current.areaSetting.endAt;
				return Math.Max(0, (int)Math.Ceiling((end - TimeProvider.time).TotalSeconds));
			}
		}

		public int people { get { return m_user.population.currentPeople; } }

		/// <summary>
		/// 1 for the most people among the players.
		/// </summary>
		public int rank
		{
			get { return 1 + Session.current.allUsers.Count(u => u.population.currentPeople > people); }
		}

		public int playerCount { get { return Session.current.allUsers.Count(); } }
	}
}
