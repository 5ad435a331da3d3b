using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 観戦中の対戦に賭ける ViewModel。チームを選び、コインを賭ける
	/// </summary>
	public class BetViewModel : ViewModel
	{
		/// <summary>
		/// Chips added or taken away by one tap.
		/// </summary>
		const long CHIP_STEP = 100;

		readonly BetInfo m_info;
		readonly UserModel m_viewer;
		readonly List<TeamModel> m_teams;
		int m_selectedIndex;
		long m_coinsBet;

		public event Command OnBet = () => { };

		public BetViewModel(BetInfo info, UserModel viewer)
		{
			m_info = info;
			m_viewer = viewer;
			// The one who watches the match (the session's user) plays in no team of it.
			var watcher = Session.current.user;
			m_teams = Session.current.allTeams.Where(t => watcher == null || !t.users.Any(u => u.id == watcher.id)).ToList();
		}

		public List<TeamModel> teams { get { return m_teams; } }

		/// <summary>
		/// The id of the team bet on.
		/// </summary>
		public int selectedTeam
		{
			get { return m_teams.Count > 0 ? m_teams[m_selectedIndex].id : TeamModel.InvalidTeamId; }
		}

		public string selectedTeamName
		{
			get { return m_teams.Count > 0 ? m_teams[m_selectedIndex].name : string.Empty; }
		}

		public long coinsBetInt { get { return m_coinsBet; } }

		public string coinsBet { get { return m_coinsBet.ToString("#,0"); } }

		long maxChip { get { return m_viewer != null ? m_viewer.coin : 0; } }

		public bool canBet { get { return m_coinsBet > 0 && m_teams.Count > 0; } }

		/// <summary>
		/// チーム選択 (引数はチームの番号)
		/// </summary>
		void OnSelectTeam(object index)
		{
			m_selectedIndex = (int)index;
			SetDirty();
		}

		public void OnPlus()
		{
			m_coinsBet = System.Math.Min(maxChip, m_coinsBet + CHIP_STEP);
			SetDirty();
		}

		public void OnMinus()
		{
			m_coinsBet = System.Math.Max(0, m_coinsBet - CHIP_STEP);
			SetDirty();
		}

		public void Bet()
		{
			if (!canBet) return;
			OnBet();
		}
	}
}
