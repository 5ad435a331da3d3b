/*
 * Logs in again from inside the game. It discards pending actions, waits for the loading image,
 * plays the airplane sound and fade, then starts login through HttpManager. A successful login
 * restores the city region from saved prefs, an error retries with the stored Api, and Forward
 * moves on to StartingState.
 */
using UnityEngine;
using President.Models;
using President.Networking;

namespace President.App.MainStates
{
	public class ReLoginState : LoginState
	{
		private Api previousApi;

		protected override SpriteRepresentation transportationImage
		{
			// A rival city shows a different airplane image.
			get { return Session.current.isRivalCity ? SpriteRepresentation.Common("AirPlane002") : base.transportationImage; }
		}

		public void Setup(Panel panel)
		{
		}

		protected override void EnterImpl()
		{
			ActionSender.Instance.DiscardAll();
			StartCoroutine(Process());
		}

		protected override void OnLogin(Error error, LoginModel model)
		{
			if (!error.hasError) {
				var prefsModel = Main.Instance.playerPrefsModel;
				ApiRequester.Instance.cityRegion = prefsModel.region;
			}
			base.OnLogin(error, model);
		}

		private System.Collections.IEnumerator Process()
		{
			yield return WaitLoadingImage();
			SoundManager.Instance.PlaySE("121_e_move_airplain");

			Fade.Instance.OutOnPlane(false, GenerateLoadingContext(), this.transportationImage);
			// The returned Api is kept so that OnCompleteError can pass it back when it retries.
			previousApi = HttpManager.I.HttpManagerStart(OnLogin, previousApi, false);
		}

		protected override void OnCompleteError(bool flag, Error error)
		{
			HttpManager.I.HttpManagerStart(OnLogin, previousApi, false);
		}

		protected override void Forward()
		{
			Enter<StartingState>(
				s => {
					s.Setup(StartingState.LoginType.Single, false, true);
				}
			);
		}
	}
}
