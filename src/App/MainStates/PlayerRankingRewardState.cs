/*
 * Requests the ranking rewards and shows them in a basic panel. Close and back requests both go to
 * Back, which hides the managed panels and returns to InGameState.
 */
using President.Binders;
using President.Models.Apis;
using President.ViewModels;
using President.Views;
using President.Networking;

namespace President.App.MainStates
{
    public class PlayerRankingRewardState : SingleApiState<RankingReward.Response>
    {
        protected override Api<RankingReward.Response> CreateApi()
        {
            return new RankingReward();
        }

        protected override void HandleResponse(RankingReward.Response response)
        {
            var viewModel = new PlayerRankingRewardViewModel(response);
            var panel = PanelManager.Instance.Show<BasicPanel>("RankingRewardPanel", viewModel);
            panel.OnRequestClose += Back;
            panel.OnRequestBack += Back;
            panels.Manage(panel);
        }

        /// <summary>
        /// ViewPanelsHide gets the first chance to close a view panel; the state leaves only when
        /// it returns false.
        /// </summary>
        public override void OnBack()
        {
            if (!ViewPanelsHide())
            {
                Back();
            }
        }

        private void Back()
        {
            panels.Hide();
            manager.State<Main>().Enter<InGameState>();
        }
    }
}
