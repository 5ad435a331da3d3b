/*
 * Logs in to a bet multiplayer area. Once the loading image is ready, it plays a sound, fades out
 * onto the transport plane and requests ShowBetMulti for the area id passed to Setup. The reply
 * goes to the inherited OnLogin. Success continues into StartingState as a BetMulti login; an
 * error fades back in and returns to the game.
 */
using UnityEngine;
using System.Collections;

using President.Models.Apis;
using President.Models.Defs;
using President.Grid;
using President.Networking;

namespace President.App.MainStates
{
	public class BetMultiLoginState : LoginState
	{
		private int m_multiAreaId;

		public void Setup(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}

		#region overrides

		protected override void EnterImpl()
		{
			StartCoroutine(Process());
		}
		
		IEnumerator Process()
		{
			yield return WaitLoadingImage();

			Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");

			// let's login.
			SingletonBehaviour<Fade>.Instance.OutOnPlane(true, GenerateLoadingContext(), transportationImage);
			
			var api = new ShowBetMulti(m_multiAreaId);
			yield return api.Request(OnLogin);
		}
		
		protected override void Forward()
		{
			manager.State<Main>().Enter<StartingState>(s => s.Setup(StartingState.LoginType.BetMulti, false, true));
		}

		protected override void OnCompleteError(bool flag, Error error)
		{
			SingletonBehaviour<Fade>.Instance.In();
			this.Enter<InGameState>();
		}

		#endregion
	}
}
