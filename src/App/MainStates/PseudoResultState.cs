/*
 * Builds a scripted battle's result locally. It ranks all session users, optionally runs a
 * scene-completion action for the logged-in user, and passes a tutorial FinishModel straight to
 * OnCompleteFinish.
 */
using UnityEngine;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.MultiPlay;
using President.Models.Defs;
using President.Models.Future;

namespace President.App.MainStates
{
	public class PseudoResultState : ResultState
	{
		private UserModel[] m_ranked;

		public PseudoResultState()
		{
		}

		private PseudoLoginModel login
		{
			get { return Session.current.sourceLoginModel as PseudoLoginModel; }
		}

		protected override void EnterImpl()
		{
			// バトルで使用したアクションの送信を破棄しておく
			ActionSender.Instance.DiscardAll();
		}

		protected override void LeaveImpl()
		{
			TimeProvider.UnsetDefaultProvider();
		}

		protected override void RequestResult()
		{
			m_ranked = Session.current.allUsers.GetRanked(RankCalculator.comparison);
			if (login.hasScene) {
				CompleteScene();
			} else {
				Complete();
			}
			
		}
		
		private void CompleteScene() {
			SceneDef scene = login.scene;
			UserModel user = Main.Instance.loginUserModel;
			Session.current.PushUser(user);
			user.Execute(new CompleteSceneAction(scene));
			// Complete runs only after the executor reports that all actions are finished, so the
			// scene action is done first.
			UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(Session.current.executor.WaitForActionsComplete()), Complete);
		}

		private void Complete()
		{
			// Uses the ranking taken in RequestResult, before the scene user was pushed.
			FinishModel api = new FinishModel(m_ranked, Session.current.user.rank);
			api.isTutorial = true;
			OnCompleteFinish(api);
		}
	}
}
