/*
 * Shows the picture book of collected items for one event, in one of two modes chosen by
 * m_targetId. With no target, it opens the full book, loads the item list for m_eventId, and lets
 * the player page between events, open an item window and claim rewards. With a target set through
 * SetUpTarget, it loads the list, opens only that item's window in its special layout with a
 * jingle and the item's mob sound, and closes with a reward animation once nothing is left to
 * open. Both modes return to InGameState.
 */
using Message;
using UnityEngine;
using President.Binders;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using President.ViewModels;
using President.Views;

namespace President.App.MainStates
{
    /// <summary>
    /// Holds three event ids; in each, 0 means none. A next or previous id of 0 means there is no
    /// page in that direction, and a target id of 0 selects list mode.
    /// </summary>
    public class PictureBookState : PlayingState
    {
        /// <summary>
        /// Both view models exist from construction; list mode replaces m_viewModel with a new one
        /// on each entry.
        /// </summary>
        private PictureBookViewModel m_viewModel = new PictureBookViewModel();
        private PictureBookItemWindowViewModel m_windowViewModel = new PictureBookItemWindowViewModel();
        private int m_eventId = 0;
        private int m_nextEventId = 0;
        private int m_previousEventId = 0;
        private int m_targetId = 0;

        /// <summary>
        /// Must be called before entry to select target mode; the target item is later looked up by
        /// id in that event's list.
        /// </summary>
        public void SetUpTarget(int eventId, int targetId)
        {
            m_targetId = targetId;
            m_eventId = eventId;
        }

        protected override void EnterImpl()
        {
            if (m_targetId == 0)
            {
                m_viewModel = new PictureBookViewModel();
                m_viewModel.OnRequestClose += OnClose;
                m_viewModel.OnClick += OnClick;
                m_viewModel.OnNext += OnNext;
                m_viewModel.OnPrevious += OnPrevious;
                var panel = GameUI.Instance.ShowPictureBook();
                m_basePanel = panel;
                panel.GetComponent<BindingContext>().SetViewModel(m_viewModel);

                m_windowViewModel.OnAccept += OnAccept;
                m_windowViewModel.OnModelTapped += OnModelTapped;
                // The panel is shown and bound before the fetch, so the items fill the panel when
                // the response arrives.
                FetchPictureBookItemList(true);
                panels.Manage(m_basePanel);
            }
            else
            {
                FetchPictureBookItemList(true);
            }
        }

        private void OnNext()
        {
            // The adjacent ids come from the last response, so paging does nothing until a list
            // has loaded.
            if (m_nextEventId == 0) return;
            m_eventId = m_nextEventId;
            FetchPictureBookItemList(true);
        }

        private void OnPrevious()
        {
            if (m_previousEventId == 0) return;
            m_eventId = m_previousEventId;
            FetchPictureBookItemList(true);
        }

        /// <summary>
        /// With showLoading set, the request runs wrapped in WithNetwork; every call in this state
        /// passes true.
        /// </summary>
        private void FetchPictureBookItemList(bool showLoading = false)
        {
            var api = new PictureBookItemList(m_eventId);
            if (showLoading)
            {
                WithNetwork(api.RequestWithRetry<PictureBookItemListModel>(OnReceivePictureBookItemList));
            }
            else
            {
                api.RequestWithRetry<PictureBookItemListModel>(OnReceivePictureBookItemList);
            }
        }

        private void OnReceivePictureBookItemList(Error error, PictureBookItemListModel items)
        {
            // On error the stored adjacent ids and the view keep their previous values.
            if (error.hasError) return;

            m_previousEventId = items.previousId;
            m_nextEventId = items.nextId;

            if (m_targetId == 0)
            {
                m_viewModel.SetItems(items);
            }
            else
            {
                Singleton<SoundManager>.I.Push(); // Popでレベル戻す
                UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 0, () =>
                {
                    Singleton<SoundManager>.I.PlaySE("143_jingle_get_event_reward");
                });

                m_windowViewModel.OnRequestClose += OnClose;
                m_windowViewModel.OnAccept += OnAccept;
                m_windowViewModel.OnModelTapped += OnModelTapped;
                var model = items.items.Find((item) => item.id == m_targetId);
                m_windowViewModel.SetModel(model);

                var panel = PanelManager.Instance.Show<PanelPictureBookItemWindow>("PictureBookItemWindowPanel", m_windowViewModel);
                m_basePanel = panel;
                panel.SetUp(PanelPictureBookItemWindow.OpenType.SPECIAL);
                panels.Manage(m_basePanel);

                // In target mode the jingle plays first, the mob sound plays 2 seconds later if
                // the item has a mob, and the sound level is popped 4 seconds after that.
                UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 2, () =>
                {
                    if (model.mobDef != null) Singleton<SoundManager>.I.PlaySE(model.mobDef.soundFile);
                    UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 4, () =>
                    {
                        Singleton<SoundManager>.I.Pop();
                    });
                });
            }
        }

        private void OnClick(object obj)
        {
            var model = obj as PictureBookItemModel;
            if (model == null)
            {
                return;
            }

            // An item with amount 0 and receivedRewardCount 0 does not open a window; amount 0
            // with one reward already received still opens.
            if (model.amount == 0 && model.receivedRewardCount == 0)
            {
                return;
            }
            m_windowViewModel.SetModel(model);
            PanelManager.Instance.Show<PanelPictureBookItemWindow>("PictureBookItemWindowPanel", m_windowViewModel);
            panels.Manage(m_basePanel);
        }

        private void OnAccept(object obj)
        {
            var model = obj as PictureBookItemModel;
            if (model == null)
            {
                return;
            }
            // Claims the item's reward, and the refreshed list comes back to OnReceiveUpdateList.
            WithNetwork(Singleton<HttpManager>.Instance.GetReward(model.id, OnReceiveUpdateList));
        }

        private void OnModelTapped(object obj)
        {
            var model = obj as MobDef;
            if (model == null) return;
            Singleton<SoundManager>.I.StopSE(model.soundFile);
            Singleton<SoundManager>.I.PlaySE(model.soundFile);
        }

        private void OnReceiveUpdateList(PictureBookItemListModel items)
        {
            // nextReward is read before the model is replaced, so it refers to the reward just
            // claimed, which is the one animated on close.
            var nextReward = m_windowViewModel.nextReward;
            m_viewModel.SetItems(items);
            var model = items.items.Find((item) => item.id == m_windowViewModel.id);
            m_windowViewModel.SetModel(model);

            currentUser.notice += 1; // 取れるものがなくなってるはずなので強制Notice1でUIを更新させる

            // In target mode the window closes once the item has no unopened reward; in list mode
            // it stays open.
            if (m_targetId != 0 && model.hasUnopenedReward == false)
            {
                Close(true, nextReward);
            }
        }

        private void OnClose()
        {
            Close();
        }

        public override void OnBack()
        {
            if (!ViewPanelsHide())
            {
                Close();
            }
        }

        /// <summary>
        /// With a reward, the panel hides, the reward goes to ExpStarController.AddRewardToPresent,
        /// and the state switches 4 seconds later. Without one, it switches at once.
        /// </summary>
        private void Close(bool animateGetReward = false, Reward reward = null)
        {
            if (animateGetReward && reward != null)
            {
                var tr = gameUI.transform;
                m_basePanel.Hide();
                ExpStarController.Instance.AddRewardToPresent(tr, reward);
                UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 4, () => { Enter<InGameState>(); });
            }
            else
            {
                Enter<InGameState>();
            }
        }
    }
}
