/*
 * Shows the team match result. Entering discards queued actions, locks the UI and grid input, then
 * gets the result one of two ways. In debug mode or a pseudo session it completes the scene
 * locally and builds a dummy result from teams 1 and 2. Otherwise it calls FinishTeam. ShowResult
 * opens the panel and runs the title, model, result and reward animations in sequence before
 * showing the buttons. The finish-result event sends a leave message and waits for it before going
 * to single play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.MultiPlay;
using President.Models.Defs;
using President.Networking;
using President.ViewModels;
using President.Grid;

namespace President.App.MainStates
{
	public class ResultTeamMultiState : PlayingState
	{
		bool m_debug = false;
		
		FinishTeamMultiModel m_finishModel;
		PanelResultTeamMulti m_rewardPanel;
		PresidentAction m_leaveMsg;

		/// <summary>
		/// The as cast gives null when the session's source login model is not a PseudoLoginModel.
		/// </summary>
		PseudoLoginModel login { get { return Session.current.sourceLoginModel as PseudoLoginModel; } }


		public ResultTeamMultiState()
			: base() {

		}


		public void SetDebug(bool debug)
		{
			m_debug = debug;
		}


		protected override void EnterImpl() {
			SingletonBehaviour<ActionSender>.Instance.DiscardAll();
			Singleton<AttackerController>.I.CleanUp();
			gameUI.Lock();
			gameUI.viewModel.OnFinishResult += OnFinishResult;
			facade.StartNormal();
			GridInput.Instance.Lock();

			RequestResult();
		}


		protected override void LeaveImpl() {
			if(gameUI != null) {
				gameUI.Unlock();
				gameUI.viewModel.OnFinishResult -= OnFinishResult;
			}
		}
		
		
		public override void OnBack() {}


		protected void RequestResult() {
			if(m_debug || Session.current.isPseudo) {
				// Pseudoな初期建設以外はペアからのアクションが来ないので、
				// 自分で初期ペアを使って初期建設を完了させる
				var scene = login.scene;
				var user = SingletonBehaviour<Main>.Instance.loginUserModel;
				// The login user is pushed as the session user while the action runs, and popped
				// only after its executor reports that all actions are complete.
				Session.current.PushUser(user);
				UserActionExecutions.Execute(
					SingletonBehaviour<Main>.Instance.loginUserModel,
					new CompleteSceneAction(scene));
				UnityUtils.InvokeAfterCoroutine(this,
					StartCoroutine(SingletonBehaviour<Main>.Instance.loginUserModel.executor.WaitForActionsComplete()),
					() => {
						Session.current.PopUser();
						OnGetResultDebug(null);
					});
			} else {
				Native.TrackAdjustShowdown();
				ProcessApi(new FinishTeam(Session.current.resultUsers), OnGetResult);
			}
		}


		protected void OnGetResultDebug(FinishModel dummy) {
			GridInput.Instance.Unlock();
			if(!isActiveState) {
				return;
			}

			var users = new List<UserModel>();
			// Team 1 users come first, then team 2 users.
			users.AddRange(Session.current.TeamUsers(1));
			users.AddRange(Session.current.TeamUsers(2));
			m_finishModel = FinishTeamMultiModel.CreateDummy(users, 1);
			StartCoroutine(ShowResult());
		}


		protected void OnGetResult(FinishTeamMultiModel finish) {
			GridInput.Instance.Unlock();
			if(!isActiveState) {
				return;
			}

			m_finishModel = finish;
			StartCoroutine(ShowResult());
			// Leave messages are sent only on the real result path, not on the debug or pseudo
			// path.
			SendLeaveMessage(finish);
		}

		private void SendLeaveMessage(FinishTeamMultiModel finish)
		{
			foreach (var u in finish.offlineUsers)
			{
				var user = u.GetValue(Session.current);
				// Offline users that no longer resolve in the current session are skipped.
				if (user != null)
				{
					Session.current.user.SendMessageToFriend(string.Format(ConstantsDef.Instance.teamMultiLeaveMessage, user.name), true);
				}
			}
		}
		
		IEnumerator ShowResult() {
			var viewModel = new ResultTeamMultiViewModel(m_finishModel);
			// Assignment rather than += leaves this view model with a single OK handler.
			viewModel.OnOk = OnOk;
			
			m_rewardPanel = panels.Show<PanelResultTeamMulti>("PvPResultTeamMultiPanel", viewModel);
			m_rewardPanel.SetModels(m_finishModel);
			
			yield return StartCoroutine(ShowLogo());
			yield return StartCoroutine(ShowVisitor());
			yield return StartCoroutine(ShowResultAnim());
			yield return StartCoroutine(ResultReward());
			
			m_rewardPanel.AppearButtons();
		}
		
		IEnumerator ShowLogo() {
			Singleton<SoundManager>.I.Push();
			Singleton<SoundManager>.I.PlaySE("011_jingle_pvpresult");
			yield return StartCoroutine(m_rewardPanel.AppearTitle());

			// ロゴが開ききったら切り替え
			Singleton<SoundManager>.I.PlayBGM("03_cty_bgm_PvPresult");
		}
		
		IEnumerator ShowVisitor() {
			yield return StartCoroutine(m_rewardPanel.AppearModels());
		}
		
		IEnumerator ShowResultAnim() {
			yield return StartCoroutine(m_rewardPanel.AppearResult());

			// TutorialI中はチュートリアルが勝手に進むので、それが終わるまで待つ
			while(!Input.GetMouseButtonDown(0) ||
				(Session.current.isPseudo && SingletonBehaviour<Tutorial.TutorialController>.Instance.processing)) {
				yield return null;
			}
		}

		protected IEnumerator ResultReward()
		{
			yield return StartCoroutine(m_rewardPanel.AppearReward());
		}

		protected IEnumerator ResultRate()
		{
			var isFinished = false;

			m_rewardPanel.RemoveRewardAndAppearRate(() => isFinished = true);
			while(!isFinished) {
				yield return null;
			}

			m_rewardPanel.AppearButtons();
		}

		void OnFinishResult() {
			gameUI.Lock();

			// This pops the sound state pushed in ShowLogo.
			Singleton<SoundManager>.I.Pop();

			// 退出のメッセージを送る
			var user = Session.current.user;
			// The action returned by the send is kept so WaitForFinish can watch its state.
			m_leaveMsg = user.SendMessageToFriend(string.Format(
				ConstantsDef.Instance.teamMultiLeaveMessage, user.name), true);

			StartCoroutine(WaitForFinish());
		}

		IEnumerator WaitForFinish()
		{
			if (m_leaveMsg != null)
			{
				// Continues once the message leaves INITIALIZED or the timeout of 30 passes; with
				// no message it goes straight on.
				yield return UnityUtils.WaitUntilOrTimeout(this,
					() => m_leaveMsg.state != ActionBase.Status.INITIALIZED, 30);
			}
			FinishAll();
		}

		void FinishAll() {
			GoToSingle();
		}
		
		protected void OnOk()
		{
			if(Session.current.isPseudo) {
				// In a pseudo session the tutorial finish is reported first, and the sound pop,
				// release and move to single play happen only in its success callback.
				ProcessApi(new FinishPvpTutorial(), none => {
					Singleton<SoundManager>.I.Pop();
					MultiPlayManager.Instance.Release();
					manager.SinglePlayStart();
				});
			} else {
				// Otherwise the panel is dismissed and the result view starts; the later
				// finish-result event leads on to single play.
				m_rewardPanel.Cleanup();
				panels.Hide(m_rewardPanel);
				gameUI.Unlock();
				facade.StartResult();
				return;
			}
		}
		
		protected override void HandleError(Error error) {
			SingletonBehaviour<President.App.Main>.Instance.Reboot();
		}
	}
}
