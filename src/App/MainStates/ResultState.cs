/*
 * Shows the PvP result after a match. Entering discards queued actions, locks the UI and grid
 * input and requests Finish with the session's result users. When the result arrives, it opens the
 * podium panel and loads one visitor per rank in turn. It then plays the logo, podium, optional
 * reward and rate stages in order. After the podium it either ends the tutorial or opens the
 * ranking panel, whose OK returns to single play and whose info hides it and starts the result
 * view. The view model's finish-result event reopens the ranking panel, and leaving destroys the
 * visitors.
 */
using UnityEngine;
using President.Views;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.MultiPlay;
using President.Models.Defs;
using President.Networking;
using System.Collections;
using System.Collections.Generic;
using President.Grid;
using President.ViewModels;

namespace President.App.MainStates {
	public class ResultState : PlayingState {
		FinishModel m_finish;
		PanelResultPodium m_podiumPanel;
		PanelPvPResultRanking m_rankingPanel;
		bool isSkip = false;

		List<Visitor> visitorList = new List<Visitor>();

		public ResultState()
			: base() {

		}


		protected override void EnterImpl() {
			SingletonBehaviour<ActionSender>.Instance.DiscardAll();
			gameUI.Lock();
			gameUI.viewModel.OnFinishResult += OnFinishResult;
			facade.StartNormal();
			GridInput.Instance.Lock();

			RequestResult();
		}

		
		protected virtual void RequestResult() {
			Native.TrackAdjustShowdown();
			ProcessApi<FinishModel>(new Finish(Session.current.resultUsers), OnCompleteFinish);
		}


		protected override void LeaveImpl() {
			foreach(var v in visitorList) {
				if(v == null) {
					continue;
				}
				Destroy(v.gameObject);
			}
			visitorList.Clear();
			if (m_rankingPanel != null)
				m_rankingPanel.Cleanup();

			if(gameUI != null) {
				gameUI.Unlock();
				gameUI.viewModel.OnFinishResult -= OnFinishResult;
			}
		}


		public override void OnBack() {}


		protected void OnCompleteFinish(FinishModel finish) {
			GridInput.Instance.Unlock();
			// A result that arrives after the state was left is ignored, but grid input is
			// unlocked first in either case.
			if(!isActiveState) {
				return;
			}
			m_finish = finish;

			ShowPodium();
		}


		void ShowPodium() {
			var viewModel = new ResultPodiumViewModel(m_finish);
			// OK on the podium only sets isSkip, which ends the 2 second wait further down early.
			viewModel.OnOk += () => { isSkip = true; };
			m_podiumPanel = panels.Show<PanelResultPodium>("PvPResultPodiumPanel", viewModel);
			// The window stays hidden until every visitor is loaded and SetModels has run.
			m_podiumPanel.window.SetActive(false);

			StartCoroutine(_LoadVisitors());
		}


		IEnumerator _LoadVisitors() {
			foreach(var rank in m_finish.ranks) {
				var passport = rank.passport;
				if(passport == null) {
					logger.Error(rank.name + " hasn't passport!");
					// A missing passport is logged and replaced with an empty one, so each rank
					// still gets a visitor.
					passport = new PassportModel();
				}

				var isFinished = false;
				Visitor.Create(passport, (visitor, holder, isSuccess) => {
					visitor.stateManager.Enter<VisitorIdle>();
					visitorList.Add(visitor);
					isFinished = true;
				});

				// Waiting for each callback before the next Create keeps visitorList in the same
				// order as the ranks.
				while(!isFinished) {
					yield return null;
				}
			}

			yield return new WaitForEndOfFrame();
			m_podiumPanel.SetModels(m_finish, visitorList.ToArray());
			m_podiumPanel.window.SetActive(true);
			// The sound state pushed here is popped in OnOk before the game returns to single
			// play.
			Singleton<SoundManager>.I.Push();
			Singleton<SoundManager>.Instance.PlaySE("011_jingle_pvpresult");

			var isNext = false;
			m_podiumPanel.AppearLogo(() => isNext = true);

			while(!isNext) {
				yield return new WaitForEndOfFrame();
			}
			Singleton<SoundManager>.I.PlayBGM("03_cty_bgm_PvPresult");

			isNext = false;
			m_podiumPanel.Appear(() => isNext = true);
			while(!isNext) {
				yield return new WaitForEndOfFrame();
			}


			// isSkip is reset so an earlier OK does not count; the wait ends after 2 seconds of
			// frame time or on OK.
			isSkip = false;
			float time = 0;
			while(time < 2f && !isSkip) {
				time += Time.deltaTime;
				yield return null;
			}

			Singleton<SoundManager>.Instance.PlaySE("056_e_build_ex");


			// The reward and rate stages run only when rewards exist, and the rate stage is
			// skipped in the tutorial.
			if(m_finish.rewards != null && m_finish.rewards.Count > 0) {
				yield return StartCoroutine(_ResultReward());
				if (!m_finish.isTutorial) {
					yield return StartCoroutine(_ResultRate());
				}
			}

			OnPodiumFinish();
		}


		IEnumerator _ResultReward() {
			var isFinished = false;
			m_podiumPanel.AppearReward(() => isFinished = true);
			while(!isFinished) {
				yield return null;
			}

			float time = 0;
			// The reward stays for up to 2 seconds unless the left mouse button is pressed.
			while(time < 2f && !Input.GetMouseButtonDown(0)) {
				time += Time.deltaTime;
				yield return null;
			}
		}


		IEnumerator _ResultRate() {
			var isFinished = false;

			m_podiumPanel.RemoveRewardAndAppearRate(() => isFinished = true);
			while(!isFinished) {
				yield return null;
			}

			// Unlike the reward stage, this has no time limit and waits for a click.
			while(!Input.GetMouseButtonDown(0)) {
				yield return null;
			}
		}


		void OnInfo()
		{
			gameUI.Unlock();
			foreach(var v in visitorList) {
				// The visitors are unparented before the ranking panel is cleaned up and hidden;
				// visitorList still holds them so LeaveImpl can destroy them.
				v.transform.parent = null;
			}
			m_rankingPanel.Cleanup();
			panels.Hide(m_rankingPanel);
			m_rankingPanel = null;
			facade.StartResult();
		}


		void OnFinishResult() {
			gameUI.Lock();
			var viewModel = new ResultViewModel(m_finish);
			viewModel.OnOk += OnOk;
			viewModel.OnInfo += OnInfo;
			m_rankingPanel = panels.Show<PanelPvPResultRanking>("PvPResultRankingPanel", viewModel);
			m_rankingPanel.Setup(m_finish, visitorList.ToArray());
		}


		public void OnOk() {
			Singleton<SoundManager>.I.Pop();
			MultiPlayManager.Instance.Release();
			manager.SinglePlayStart();
		}

		
		void OnPodiumFinish() {
			m_podiumPanel.RemoveVisitors();
			// The visitors are only deactivated, not destroyed, because the ranking panel is set
			// up with the same visitorList.
			foreach(var v in visitorList) {
				v.gameObject.SetActive(false);
			}
			m_podiumPanel.Cleanup();
			panels.Hide(m_podiumPanel);
			m_podiumPanel = null;
			if (m_finish.isTutorial) {
				OnOk();
			} else {
				var viewModel = new ResultViewModel(m_finish);
				viewModel.OnOk += OnOk;
				viewModel.OnInfo += OnInfo;
				m_rankingPanel = panels.Show<PanelPvPResultRanking>("PvPResultRankingPanel", viewModel);
				m_rankingPanel.Setup(m_finish, visitorList.ToArray());
			}
		}
		
		
		protected override void HandleError(Error error) {
			// Any API error reboots the app.
			SingletonBehaviour<President.App.Main>.Instance.Reboot();
		}
	}
}
