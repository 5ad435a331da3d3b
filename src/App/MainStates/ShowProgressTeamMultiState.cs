/*
 * Shows the progress of a team multiplayer match. Entering sends a ProgressTeam request for the
 * session's current multi area, and the response is wrapped in a view model and shown in a panel.
 * Any API error goes straight back to InGameState.
 */
namespace President.App.MainStates
{
    public class ShowProgressTeamMultiState : PlayingState
    {
        private ViewModels.ProgressTeamMultiViewModel m_viewModel;

        public ShowProgressTeamMultiState() { }

        protected override void EnterImpl()
        {
            RequestResult();
        }

        protected override void LeaveImpl() { }

        public override void OnBack() 
        {
            Enter<InGameState>();
        }

        protected void RequestResult()
        {
            ProcessApi(new Models.Apis.MultiPlay.ProgressTeam(Models.Session.current.multiAreaId), OnGetResult);
        }

        protected void OnGetResult(Models.Apis.MultiPlay.FinishTeamMultiModel progress)
        {
            m_viewModel = new ViewModels.ProgressTeamMultiViewModel(progress);

            // The panel's back request and the view model's close request both lead to OnBack, so
            // either one exits to InGameState.
            var basePanel = panels.Show<BasicPanel>("PvPProgressTeamMultiPanel", m_viewModel);
            basePanel.OnRequestBack += OnBack;

            m_viewModel.OnRequestClose += OnBack;

            m_basePanel = basePanel;
        }

        protected override void HandleError(Error error)
        {
            Enter<InGameState>();
        }
    }
}
