using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// The friend list, reached from the map menu and the destination screen. From a row the
	/// player follows, gives an item, visits or attacks; the search looks a user up by invite
	/// code.
	/// </summary>
	public class FriendSelectState : PlayingState
	{
		FriendListViewModel m_viewModel;
		BasicPanel m_panel;
		PanelInputInviteCode m_searchPanel;

		protected override void EnterImpl()
		{
			lockerControllers.Lock(PanelBase.GlobalLock);
			FriendUserModel.Load(OnLoad);
		}

		void OnLoad(FriendUserModel model)
		{
			lockerControllers.Unlock(PanelBase.GlobalLock);
			if (!isActiveState) return;

			m_viewModel = new FriendListViewModel(model);
			m_viewModel.OnRequestClose += Back;
			m_viewModel.OnRequestBack += Back;
			m_viewModel.OnIncompatibleVersion += () => ShowUpdateRequiredPanel(() => { });
			m_viewModel.OnInviteCode += OnInviteCode;

			m_basePanel = m_panel = panels.Show<BasicPanel>("FriendPanel2", m_viewModel);
		}

		/// <summary>
		/// The code entry panel writes the typed code into the list's searchText.
		/// </summary>
		void OnInviteCode()
		{
			m_searchPanel = panels.Show<PanelInputInviteCode>("InputInviteCodePanel", m_viewModel);
			m_searchPanel.OnRequestClose += CloseSearch;
			m_searchPanel.OnRequestBack += CloseSearch;
			m_searchPanel.OnSearchFriend += () => {
				CloseSearch();
				m_viewModel.Search();
			};
		}

		void CloseSearch()
		{
			if (m_searchPanel != null) {
				panels.Hide(m_searchPanel);
				m_searchPanel = null;
			}
		}

		protected override void LeaveImpl()
		{
			if (m_viewModel != null) {
				m_viewModel.Dispose();
				m_viewModel = null;
			}
		}

		public override void OnBack()
		{
			if (m_searchPanel != null) {
				CloseSearch();
			} else if (!ViewPanelsHide()) {
				Back();
			}
		}

		void Back()
		{
			Enter<InGameState>();
		}
	}
}
