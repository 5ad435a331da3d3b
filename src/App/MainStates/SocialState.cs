/*
 * Shows the travel choose panel, and its view model's OK closes back to InGameState. Back closes
 * any open view panels first and leaves the state only when there were none to close.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Networking;
using President.ViewModels;
using President.Grid;

namespace President.App.MainStates
{
    public class SocialState : PlayingState
    {
        private TravelChooseViewModel m_viewModel;

        public SocialState() { }

        protected override void EnterImpl()
        {
            m_viewModel = new TravelChooseViewModel();

            m_viewModel.OnOk += Close;
            m_viewModel.OnChooseSex += ShowChooseSexPanel;

            m_basePanel = panels.Show<PanelChoose>("TravelChoosePanel", m_viewModel);
        }

        public override void OnBack()
        {
            // The state closes only when ViewPanelsHide returns false, so one back press either
            // dismisses view panels or exits, never both.
            if (!ViewPanelsHide())
            {
                Close();
            }
        }

		private void ShowChooseSexPanel()
		{
		}

        private void Close()
        {
            Enter<InGameState>();
        }
    }

}
