/*
 * Plays back the recorded actions of a replay login and then hands over to single play. Entering
 * installs a manual time provider that starts at the replay's start time and locks the game UI so
 * input cannot end the game. Leaving unlocks the UI and removes the time provider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Apis;
using President.Grid;
using President.Networking;

namespace President.App.MainStates {
	public class ReplayState : Base {
		_ActionRunner m_runner;
		ManualTimeProvider m_timeProvider;

		public ReplayState() : base() {
			
		}


		protected override void EnterImpl() {
			var loginModel = manager.currentLoginModel as ReplayLoginModel;
			m_runner = new _ActionRunner(Session.current, loginModel.actions);
			m_timeProvider = new ManualTimeProvider(m_runner.startAt, TimeProvider.authorizedProvider);
			TimeProvider.SetDefaultProvider(m_timeProvider);

			StartCoroutine(Proc());

			/* マウスダウンしてゲーム終わるとダメなので対策 */
			GameUI.Instance.Lock();
		}


		IEnumerator Proc() {
			// Runs at rate 1 for half the recorded span; for a span of 600 seconds this gives a
			// time of 300.
			yield return StartCoroutine(ForwardActions(1f, (m_runner.endAt - m_runner.startAt).TotalSeconds * .5f));

			StopAllCoroutines();
			manager.SinglePlayStart();
		}


		IEnumerator ForwardActions(double rate, double time) {
			var actionIterator = m_runner.Forward(rate, time);
			while(actionIterator.MoveNext()) {
				yield return actionIterator.Current;
				// The clock is moved after each step the runner yields, so code that reads the
				// time sees the runner's current replay time.
				m_timeProvider.SetTime(m_runner.current);
			}
		}


		protected override void LeaveImpl() {
			GameUI.Instance.Unlock();
			AttackerController.I.CleanUp();
			TimeProvider.UnsetDefaultProvider();
		}
	}
}
