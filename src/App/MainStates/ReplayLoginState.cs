/*
 * Login step for watching a replay: Setup must be called first to store the multi-area id, then
 * entering plays the transition and requests ShowReplay, whose result goes to the inherited
 * OnLogin.
 */
using UnityEngine;
using System.Collections;
using President.Models;
using President.Models.Defs;
using President.Models.Apis;
using President.Networking;

namespace President.App.MainStates {
	public class ReplayLoginState : LoginState {
		int m_multiAreaId;

		public ReplayLoginState() : base() {

		}

		
		public void Setup(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}

		
		protected override void EnterImpl() {
			StartCoroutine(Process());
		}


		IEnumerator Process() {
			yield return WaitLoadingImage();

			Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");

			Fade.Instance.OutOnPlane(true, GenerateLoadingContext(), transportationImage);
			var api = new ShowReplay(m_multiAreaId);
			yield return api.Request(OnLogin);
		}


		protected override void Forward() {
			// On success, the Main state enters StartingState set up for a replay login.
			manager.State<Main>().Enter<StartingState>(s => s.Setup(StartingState.LoginType.Replay, false, true));
		}


		protected override void OnCompleteError(bool flag, Error error) {
			// On error, the screen fades back in and the game returns to InGameState.
			Fade.Instance.In();
			Enter<InGameState>();
		}
	}
}
