/*
 * Pushes the GUI layer, then opens the mission list panel through a zero-second deferred call. The
 * panel starts on the detail page of m_mission, with both back and close mapped to Close. Leaving
 * pops the layer before MissionState's own cleanup runs.
 */
namespace President.App.MainStates
{
	using President.Grid;
	using President.Models;
	using President.Networking;
	using President.ViewModels;

	public class MissionAcceptState : MissionState
	{
		protected override void EnterImpl()
		{
			LayerManager.Instance.Push<LayerManager.GUI>();
			this.InvokeAfterSeconds(0.0f, this.OpenPanel);
		}

		private void OpenPanel()
		{
			m_viewModel = new MissionListViewModel(
				GridFacade.Instance.currentUser,
				isGetable:false,
				category:MissionListViewModel.ViewCategory.NORMAL
			);
			m_viewModel.OnRequestBack += this.Close;
			m_viewModel.OnRequestClose += this.Close;
			m_viewModel.OnSelectMission += OnSelectMission;
			m_viewModel.OnSelectCondition += OnSelectCondition;
			m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
			m_viewModel.OnMissionClear = OnMissionClear;

			m_viewModel.FirstViewDetailPage(currentUser, m_mission);

			m_basePanel = m_panel =panels.Show<PanelMission>("MissionPanel", m_viewModel);
		}

		protected override void LeaveImpl()
		{
			LayerManager.Instance.Pop();
			base.LeaveImpl();
		}
	}
}
