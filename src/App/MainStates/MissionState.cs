/*
 * Shows the mission list panel and routes what the player picks in it to other game states.
 * EnterImpl builds a MissionListViewModel for the current user, wires its events to this state's
 * handlers, optionally opens the detail page of the mission given to Setup, and then shows the
 * panel. Choosing a condition leads, by its kind, to a friend visit, the shop, a hint panel or the
 * grid with a building selected. Clearing a mission finishes it on the user and asks for a new
 * one. Closing or backing out returns to InGameState.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tweening;
using President.ViewModels;
using President.Views;

namespace President.App.MainStates
{
    public class MissionState : PlayingState
    {
        /// <summary>
        /// After EnterImpl this holds the same panel as the inherited m_basePanel; it is null until
        /// the state has been entered.
        /// </summary>
        protected PanelMission m_panel;
        /// <summary>
        /// Mission whose detail page opens first; when Setup is never called it stays null and the
        /// list opens on its normal page.
        /// </summary>
        protected MissionModel m_mission;
        protected MissionListViewModel m_viewModel;

        public MissionState()
            : base()
        { }

        /// <summary>
        /// Must run before the state is entered, because EnterImpl reads m_mission only once, while
        /// it builds the view model.
        /// </summary>
        public void Setup(MissionModel mission)
        {
            m_mission = mission;
        }

        protected override void EnterImpl()
        {
            // A new view model is built on each entry, so each of the subscriptions below is made
            // once per view model.
            m_viewModel = new MissionListViewModel(
                GridFacade.Instance.currentUser,
                true,
                MissionListViewModel.ViewCategory.NORMAL
            );

            m_viewModel.OnRequestBack += Close;
            m_viewModel.OnRequestClose += Close;
            m_viewModel.OnSelectMission += OnSelectMission;
            m_viewModel.OnSelectCondition += OnSelectCondition;
            m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
            // OnMissionClear is assigned rather than added with +=, so it replaces any handler
            // already set on this view model.
            m_viewModel.OnMissionClear = OnMissionClear;
            // The detail page is requested before the panel is shown, so the panel opens directly
            // on that mission.
            if (m_mission != null)
            {
                m_viewModel.FirstViewDetailPage(currentUser, m_mission);
            }
            m_basePanel = m_panel = panels.Show<PanelMission>("MissionPanel", m_viewModel);
        }

        /// <summary>
        /// Accepts the selected mission only when it has not started yet; a mission that has
        /// already started is left as it is.
        /// </summary>
        protected void OnSelectMission()
        {
            MissionModel mission = m_viewModel.selectedMission.model;
            if (!mission.started)
            {
                m_viewModel.selectedMission.OnAccept();
            }
        }

        /// <summary>
        /// Checks the condition's kind in the order visit, shop, hint, building; a condition with
        /// none of these flags does nothing.
        /// </summary>
        protected void OnSelectCondition()
        {
            MissionConditionViewModel condition = m_viewModel.selectedCondition;

            if (condition.isVisit)
            {
                // If the friend's version is not compatible, an update-required panel is shown
                // with an empty callback and the state does not change.
                if (!VersionContext.IsCompatibleWith(condition.compatibleVersion))
                {
                    ShowUpdateRequiredPanel(() => { });
                }
                else
                {
                    Enter<VisitFriendConnectionState>(delegate(VisitFriendConnectionState s)
                    {
                        s.SetUserModel(condition.GetVisitUser());
                    });
                }
            }
            else if (condition.isShop)
            {
                IStoreDef storeItem = condition.GetRelatedStore();
                // A missing store item is only logged, and the player stays in the mission state.
                if (storeItem != null)
                {
                    Enter<ShopState>(delegate(ShopState s)
                    {
                        s.Setup(storeItem);
                    });
                }
                else
                {
                    Base.logger.Error("Store Item not found {0}", condition.description);
                }
            }
            else if (condition.isHint)
            {
                // A hint name such as "HelpTutorialMove#1" splits into the panel name and page
                // index 1. The text after the first '#' must be an integer, since int.Parse throws
                // otherwise. A name with no '#' opens the panel without a view model.
                var nameParams = condition.GetHintPanelName().Split('#');
                if (nameParams.Length > 1)
                {
                    var idx = int.Parse(nameParams[1]);

                    // 請求書機能を制限しているため、ヒントパネルを適切なチュートリアルに切り替えるように調整する
                    if (nameParams[0] == "HelpTutorialMove" && idx == 1)
                    {
                        // For page 1 of that tutorial, a user for whom IsBillCompany is false is
                        // sent to page 8 instead.
                        idx = CompanyDefExtensions.IsBillCompany(Session.current.user) ? 1 : 8;
                    }

                    PanelManager.Instance.Show<Panel>(nameParams[0], new HelpPanelViewModel(idx));
                }
                else
                {
                    PanelManager.Instance.Show<Panel>(condition.GetHintPanelName());
                }
            }
            else if (condition.isBuilding)
            {
                // With no target building the camera does not move, but the state still switches
                // to InGameState.
                BuildingModel targetModel = condition.GetTargetBuilding();
                if (targetModel != null)
                {
                    var camera = GridCamera.Instance;
                    var companyUser = GridFacade.Instance;
                    // The grid facade turns the building model into its placed grid object, which
                    // the camera then moves to and selects.
                    var targetBuilding = companyUser.Retrieve(targetModel);

                    camera.MoveAndSelectBuilding(targetBuilding, 1f, Methods.easeInOutQuad);
                }
                Enter<InGameState>();
            }
        }

        /// <summary>
        /// Called when the condition's building has already been bought. It shows a confirm panel
        /// with the alert text, and OK runs the same routing as OnSelectCondition.
        /// </summary>
        protected void OnSelectConditionIsBounght()
        {
            string message = GameString.GetString(Message.Common_msg.MISSION_BOUGHT_BUILDING_ALERT);
            PanelManager.Instance.Show<PanelGeneralConfirm>("GeneralConfirmPanel", p =>
            {
                p.message = message;
                p.OnOk += OnSelectCondition;
            });
        }

        /// <summary>
        /// Order matters: the mission is finished on the user first, then a new one is requested,
        /// and only then does RemoveAllMissionMob run.
        /// </summary>
        protected void OnMissionClear(MissionModel model)
        {
            currentUser.FinishMission(model);
            currentUser.missions.CallNewMission();

            MobController.Instance.RemoveAllMissionMob();
        }

        protected void Close()
        {
            Enter<InGameState>();
        }

        /// <summary>
        /// Back first lets ViewPanelsHide close an open view panel; the state returns to
        /// InGameState only when that call returns false.
        /// </summary>
        public override void OnBack()
        {
            if (!ViewPanelsHide())
            {
                Enter<InGameState>();
            }
        }
    }
}
