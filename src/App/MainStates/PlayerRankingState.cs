/*
 * Shows the player ranking with tabs for all players, the user's company, the opposite company and
 * friends, for this week or last week. Each tab change or scroll to the end queries a page through
 * PlayerRankingAllList and appends its players to the view model; the panel is shown once, after
 * the first response. The friends tab instead fetches friends through the Facebook controller and
 * locks input until the fetch-complete event fills the list, so those handlers are attached in
 * EnterImpl and removed in LeaveImpl. The banner opens the ranking reward panel.
 */
using System;
using President.ViewModels;
using President.Models;
using President.Models.Apis;
using Message;
using President.Networking;

namespace President.App.MainStates
{
    public class PlayerRankingState : PlayingState
    {
        private PlayerRankingViewModel m_viewModel;
        /// <summary>
        /// Chooses whether queries ask for last week's ranking. SetLastWeekRankingFirst sets it
        /// before entry, and OnChangeRanking flips it.
        /// </summary>
        private bool m_showLastWeek;

        public PlayerRankingState()
        { }

        protected override void EnterImpl()
        {
            m_viewModel = new PlayerRankingViewModel();
            m_viewModel.OnTab += OnTab;
            m_viewModel.OnScrollEnd += OnScrollEnd;
            m_viewModel.OnVisit += OnVisit;
            m_viewModel.OnChangeRanking += OnChangeRanking;
            m_viewModel.OnBanner += OnBanner;

            // The first query on entry is always for the All tab.
            QueryInState(PlayerRankingViewModel.State.All);

            FacebookController.Instance.OnFetchComplete += FBOnFetchComplete;
            FacebookController.Instance.OnFetchProfilePictureComplete += FBOnFetchPictureComplete;
        }

        protected override void LeaveImpl()
        {
            FacebookController.Instance.OnFetchComplete -= FBOnFetchComplete;
            FacebookController.Instance.OnFetchProfilePictureComplete -= FBOnFetchPictureComplete;
        }

        public void SetLastWeekRankingFirst(bool lastweek)
        {
            m_showLastWeek = lastweek;
        }

        /// <summary>
        /// The key must exactly match the name of a State member, since Enum.Parse throws
        /// otherwise.
        /// </summary>
        private void OnTab(object key)
        {
            var state = ConvertStateType(key as string);
            m_viewModel.ChangeState(state);

            if (state == PlayerRankingViewModel.State.FBFriends)
            {
                // The connecting lock and the panel lock both stay on until FBOnFetchComplete
                // releases them.
                lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
                m_basePanel.Lock();
                FacebookController.Instance.FetchFriends();
            }
            else
            {
                QueryInState(state);
            }
        }

        private void FBOnFetchComplete()
        {
            lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
            m_basePanel.Unlock();
            m_viewModel.PopulateFBFriends();
        }

        /// <summary>
        /// Picture updates are ignored unless the friends tab is showing.
        /// </summary>
        private void FBOnFetchPictureComplete()
        {
            if (m_viewModel.state != PlayerRankingViewModel.State.FBFriends)
            {
                return;
            }
            m_viewModel.RefreshFBPictures();
        }

        private void OnScrollEnd()
        {
            // isEos means there are no more pages, so no further query is sent.
            if (m_viewModel.isEos)
            {
                return;
            }

            QueryInState(m_viewModel.state);
        }

        private void QueryInState(PlayerRankingViewModel.State state)
        {
            PlayerRankingAllList api = null;
            var user = Session.current.user;
            switch (state)
            {
                case PlayerRankingViewModel.State.All:
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.ALL, m_showLastWeek, null);
                    break;
                case PlayerRankingViewModel.State.MyCompany:
                    api = new PlayerRankingAllList(
                        PlayerRankingAllList.Type.COMPANY,
                        m_showLastWeek,
                        user.company);
                    break;
                case PlayerRankingViewModel.State.EnemyCompany:
                    api = new PlayerRankingAllList(
                        PlayerRankingAllList.Type.COMPANY,
                        m_showLastWeek,
                        user.company.GetOpposite());
                    break;
                default:
                    // FBFriends and any other state fall through to the friend ranking query.
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.FRIEND, m_showLastWeek, null);
                    break;
            }

            // The view model keeps the page count; page 1 is asked for only if there is no view
            // model yet.
            api.page = m_viewModel == null ? 1 : m_viewModel.page;
            Query(api);
        }

        private PlayerRankingViewModel.State ConvertStateType(string key)
        {
            return (PlayerRankingViewModel.State)Enum.Parse(typeof(PlayerRankingViewModel.State), key);
        }

        public void Query(PlayerRankingAllList api)
        {
            this.ProcessApi(api, (m) =>
            {
                // Rank and point are cast to int for display. The second argument to AppendPlayers
                // is true when the page came back empty.
                m_viewModel.SetOwnRankInfo((int)m.playerRank, (int)m.playerPoint);
                m_viewModel.SetBanner(m.banner.image);
                m_viewModel.SetLastRanking(m_showLastWeek);
                m_viewModel.AppendPlayers(m.users, m.users.Count == 0);
                m_viewModel.SetEndAt(m.endAt);
                ShowPanel();
            });
        }

        public void OnVisit(UserRankModel rank)
        {
            if (!VersionContext.IsApplicationCompatibleWith(rank.user.compatibleVersion))
            {
                ShowUpdateRequiredPanel(() => { });
            }
            else
            {
                Enter<VisitFriendConnectionState>(delegate(VisitFriendConnectionState s)
                {
                    s.SetUserModel(rank.user);
                });
            }
        }

        /// <summary>
        /// Flipping the week calls ChangeState with the same tab before querying again, so the list
        /// loads for the other week.
        /// </summary>
        private void OnChangeRanking()
        {
            m_showLastWeek = !m_showLastWeek;
            m_viewModel.ChangeState(m_viewModel.state);
            QueryInState(m_viewModel.state);
        }

        public void OnBanner()
        {
            var api = new RankingReward();
            this.ProcessApi(api, Responsed);
        }

        /// <summary>
        /// Only the first response creates the panel; later pages only update the view model.
        /// </summary>
        private void ShowPanel()
        {
            if (m_basePanel != null)
            {
                return;
            }

            var panel = panels.Show<BasicPanel>("PlayerRankingPanel", m_viewModel);
            panel.OnRequestClose += Back;
            panel.OnRequestBack += Back;
            m_basePanel = panel;
        }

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

        /// <summary>
        /// The reward panel opens on top of the ranking, and closing it leaves the ranking state
        /// through Back.
        /// </summary>
        private void Responsed(RankingReward.Response m)
        {
            var viewModel = new PlayerRankingRewardViewModel(m);
            var panel = panels.Show<BasicPanel>("RankingRewardPanel", viewModel);
            panel.OnRequestClose += Back;
            panel.OnRequestBack += Back;
        }
    }
}
