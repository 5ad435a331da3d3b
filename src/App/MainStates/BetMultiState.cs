/*
 * Runs a betting round as a scripted sequence: it replays the session's recorded actions in two
 * timed stretches and pauses between them for the user to place a bet. On entry it installs a
 * manual time provider as the default, so the game clock follows the replay; leaving removes it
 * again. Proc drives the sequence. Either the view model's finish-result event or the end of Proc
 * stops all coroutines and starts single play.
 */
namespace President.App.MainStates
{
	using System;
	using TimeProvider = President.TimeProvider;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using President.Grid;
	using President.Models;
	using President.Models.Apis;
	using President.Models.Defs;
	using President.Networking;
	using President.ViewModels;
	using President.Views;

	public class BetMultiState : PlayingState
	{
		private ActionRunner m_runner;
		private ManualTimeProvider m_timeProvider;

		public BetMultiState()
		{
		}

		protected override void EnterImpl()
		{
			this.m_runner = new ActionRunner(Session.current);
			this.m_timeProvider = new ManualTimeProvider(this.m_runner.startAt, TimeProvider.authorizedProvider);
			TimeProvider.SetDefaultProvider(this.m_timeProvider);

			GameUI.Instance.BetView();

			gameUI.viewModel.OnFinishResult += this.OnFinishResult;
			StartCoroutine(Proc());
		}

		private void OnFinishResult()
		{
			StopAllCoroutines();
			this.manager.SinglePlayStart();
		}

		private IEnumerator Proc()
		{
			yield return StartCoroutine(this.StartEffect());
			yield return ShowAlert("賭けマルチを開始します");
			yield return new WaitForSeconds(1f);

			// Replays up to the middle of the area's time window over at most 10 seconds; the
			// second Forward call then continues from there to the end.
			yield return StartCoroutine(this.ForwardActions(0.5, 10));
			// bet 開始
			yield return StartCoroutine(this.WaitForBet());

			this.lockerControllers.Lock(this.gameUI.GetVisibilityController(GameUIElement.Behaviour.PVP_INFO));
			this.lockerControllers.Lock(this.gameUI.GetVisibilityController(GameUIElement.Behaviour.PVP_TIME));
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(this.ForwardActions(1.0f, 10));

			yield return new WaitForSeconds(1f);
			yield return ShowAlert("終わりました");
			yield return new WaitForSeconds(5f);

			OnFinishResult();
		}

		private IEnumerator StartEffect()
		{
			yield return new WaitForSeconds(2f);
		}

		private IEnumerator WaitForBet()
		{
			var session = Session.current;

			bool bet = false;
			var betViewModel = new BetViewModel(session.betInfo, SingletonBehaviour<Main>.Instance.loginUserModel);
			betViewModel.OnBet += () =>
			{
				bet = true;
			};

			gameViewModel.bet = betViewModel;
			// Assigning the view model shows the bet panel, and clearing it once OnBet fires
			// removes it; the Bet request must then complete before the round continues.
			yield return UnityUtils.WaitUntil(this, () => bet);
			bool finishBet = false;
			gameViewModel.bet = null;

			Action<None> onFinishApi = (x) =>
			{
				finishBet = true;
			};
			this.ProcessApi(new Bet(session.multiAreaId, betViewModel.selectedTeam, betViewModel.coinsBetInt), onFinishApi);

			yield return UnityUtils.WaitUntil(this, () => finishBet);
		}

		private IEnumerator ForwardActions(double rate, double time)
		{
			var e = m_runner.Forward(rate, time);
			while (e.MoveNext())
			{
				yield return e.Current;
				// After each frame of the runner, the manual clock is set to the runner's current
				// time.
				this.m_timeProvider.SetTime(this.m_runner.current);
			}
		}

		protected override void LeaveImpl()
		{
			TimeProvider.UnsetDefaultProvider();
			this.gameUI.viewModel.OnFinishResult -= this.OnFinishResult;
		}
	}
}
