using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦画面 (BattlePanel) 全体の ViewModel。表示中の子パネルと選んだトーナメントを持つ
	/// </summary>
	public class BattleViewModel : BasicViewModel
	{
		public enum BattleViewState
		{
			List,
			Select,
			Input,
			Preview,
			Room,
		}

		readonly UserModel m_user;
		BattleViewState m_state;
		bool m_isEnableClose = true;

		public BattleViewModel(UserModel user)
		{
			m_user = user;
		}

		public UserModel user { get { return m_user; } }

		public BattleViewState state
		{
			get { return m_state; }
			set { m_state = value; SetDirty(); }
		}

		public bool isList { get { return m_state == BattleViewState.List; } }
		public bool isSelect { get { return m_state == BattleViewState.Select; } }
		public bool isInput { get { return m_state == BattleViewState.Input; } }
		public bool isPreview { get { return m_state == BattleViewState.Preview; } }
		public bool isRoom { get { return m_state == BattleViewState.Room; } }

		/// <summary>
		/// False while waiting in a room, which is left only by cancelling.
		/// </summary>
		public bool isEnableClose
		{
			get { return m_isEnableClose; }
			set { m_isEnableClose = value; SetDirty(); }
		}

		/// <summary>
		/// A blocker covers the panel while a request or a transition runs.
		/// </summary>
		public bool isBlockerActive { get; set; }

		TournamentModel m_selectedTournament;

		public TournamentModel selectedTournament
		{
			get { return m_selectedTournament; }
			set { m_selectedTournament = value; SetDirty(); }
		}

		public string tournamentName
		{
			get { return m_selectedTournament != null ? m_selectedTournament.name : string.Empty; }
		}
	}
}
