/*
 * Fetches the attack log through a single API call and shows it in a panel with a secretary
 * balloon. The view model's handlers then pick the next state. OK goes back to the game. Replay
 * goes to a replay login for the chosen log id. Revenge first sends a revenge entry request and,
 * on success, visits the city of the user model it returns.
 */
using UnityEngine;
using System.Collections.Generic;

using President.Binders;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.Attack;
using President.Models.Defs;
using President.Networking;
using President.Tutorial;
using President.ViewModels;
using President.Views;

using System.Linq;

namespace President.App.MainStates
{
    public class AttackLogState : SingleApiState<List<AttackLogModel>>
    {
        private AttackLogViewModel m_viewModel;
        private PrefabHolder<GameObject> m_secretary;

        #region appear methods

        protected override Api<List<AttackLogModel>> CreateApi()
        {
            return new AttackLog(true);
        }

        protected override List<AttackLogModel> CreateDebugResponse()
        {
            // The debug response is a list of three entries built from a single CreateDummy call.
            return Enumerable.Repeat(AttackLogModel.CreateDummy(), 3).ToList();
        }

        protected override void HandleResponse(List<AttackLogModel> response)
        {
            m_viewModel = new AttackLogViewModel(response);

            m_viewModel.OnOk = new Command(OnOk);
            m_viewModel.OnReplay += OnReplay;
            m_viewModel.OnRevenge += OnRevenge;

            m_basePanel = panels.Show<BasicPanel>("AttackLogPanel", m_viewModel);

            CreateSecretary();
        }

        private void CreateSecretary()
        {
            // A balloon holder from an earlier response is switched off before the field is
            // overwritten, so repeated responses do not leave an old balloon active.
            if (m_secretary != null) {
                m_secretary.SetActive(false);
            }

            var prefab = Resources.Load("Panels/EventBalloon");
            // The setup callback parents the instance to the base panel, so m_basePanel must
            // already be set when CreateSecretary is called. The callback then resets the local
            // transform, binds a secretary view model for the current company and starts the
            // bottom fade-in.
            m_secretary = new PrefabHolder<GameObject>(prefab, instance => {
                // Setup
                instance.transform.parent = m_basePanel.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.identity;
                instance.transform.localScale = Vector3.one;
                instance.GetComponent<BindingContext>().SetViewModel(new SecretaryViewModel(false,  Session.current.user.company, "Negative"));
                instance.GetComponent<EventBalloon>().FadeInBottom();
            });
            
            m_secretary.SetActive(true);
        }
        #endregion

        #region handler methods

        private void OnOk()
        {
            Enter<InGameState>();
        }

        private void OnReplay(int id)
        {
            // The log id reaches the replay login state through its Setup before that state is
            // entered.
            Enter<ReplayLoginState>(s => s.Setup(id));
        }

        private void OnRevenge(int id)
        {
            AttackRevengeEntry api = new AttackRevengeEntry(id);
            // On error only an alert is shown and this state stays current. On success, when
            // missions exist, the revenge flag is set and the revenge condition is checked. The
            // Main state machine then enters the friend-visit state with the returned user model.
            api.Request((e,m) => {
                if (e.hasError) {
                    GameUI.Instance.ShowAlertDialog(e.message, () => {});
                } else {

                    if(Session.current.missions != null)
                    {
                        Session.current.SetFlgDoRevenge();
                        Session.current.missions.CheckCondition<DoRevengeCondition>(null, 1);
                    }

                    SingletonBehaviour<Main>.Instance.State<Main>().Enter<VisitFriendConnectionState>(s => s.SetUserModel(m, false, true));
                }
            });
        }
        #endregion
    }
}
