/*
 * Requests the periodic player ranking and shows it in a panel bound to a view model built from
 * the response. The sound level is pushed when the panel opens and popped on OK, which then opens
 * the regular ranking state on last week's ranking.
 */
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using President.Views;
using President.Binders;
using President.Networking;

namespace President.App.MainStates
{
    public class PeriodicPlayerRankingState : SingleApiState<PeriodicPlayerRanking.ResponseModel>
    {
        protected override Networking.Api<PeriodicPlayerRanking.ResponseModel> CreateApi()
        {
            return new PeriodicPlayerRanking();
        }

        protected override PeriodicPlayerRanking.ResponseModel CreateDebugResponse()
        {
            return new PeriodicPlayerRanking.ResponseModel();
        }

        protected override void HandleResponse(PeriodicPlayerRanking.ResponseModel response)
        {

            // This Push is paired with the Pop in OnOk; a path that skips OnOk leaves the pushed
            // level in place.
            Singleton<SoundManager>.I.Push();
            var viewModel = new PeriodicPlayerRankingViewModel(response);
            viewModel.OnOk += OnOk;
            // SetUp receives the negation of the view model's isZachWin before the view model is
            // bound.
            var panel = PanelManager.Instance.Show<PanelPeriodicPlayerRanking>("PeriodicPlayerRankingPanel", x => x.SetUp(!viewModel.isZachWin));
            panel.GetComponent<BindingContext>().SetViewModel(viewModel);
            panels.Manage(panel);
        }

        public void OnOk()
        {
            Singleton<SoundManager>.I.Pop();
            Enter<PlayerRankingState>(s => s.SetLastWeekRankingFirst(true));
        }


    }
}
