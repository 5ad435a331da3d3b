/*
 * Moves the player to another area and logs in again there. Entry releases the multiplayer manager
 * and sends an area-move request. On success, pending sent actions are discarded, the plane
 * transition plays and a fresh login starts, after which Forward enters the single-play starting
 * state. A failed move only shows the error message.
 */
namespace President.App.MainStates
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using President.Models;
	using President.Models.Apis;
	using President.Models.Defs;
	using President.Networking;

	public class ChangeAreaState : LoginState
	{
		private President.Networking.Api previousApi;
		int m_nextAreaId;

		protected override SpriteRepresentation transportationImage
		{
			get
			{
				// The larger of the current and target area ids picks the transport image, falling
				// back to a common airplane sprite when no area definition exists.
				int areaId = Mathi.Max(Session.current.self.areaId, m_nextAreaId);
				var areaDef = Def<AreaDef>.Get(areaId);
				return areaDef == null ? SpriteRepresentation.Common("AirPlane003") : areaDef.transportationImage;
			}
		}

		private void requestChangeArea(int areaId, bool showLoading = false)
		{
			var api = new AreaMove(areaId);
			if (showLoading)
			{
				this.WithNetwork(api.RequestWithRetry(OnAreaChanged));
			}
			else
			{
				api.RequestWithRetry(OnAreaChanged);
			}
		}

		private void OnAreaChanged(Error error, SuccessModel successModel)
		{
			if (!error.hasError)
			{
				SingletonBehaviour<ActionSender>.Instance.DiscardAll();
				StartCoroutine(this.Process());
			}
			else
			{
				gameUI.ShowAlertDialog(error.message, () =>
				{
				});
			}
		}

		public void Setup(int nextAreaId)
		{
			m_nextAreaId = nextAreaId;
		}

		protected override void EnterImpl()
		{
			SingletonBehaviour<MultiPlayManager>.Instance.Release();
			requestChangeArea(m_nextAreaId);
	
		}

		private IEnumerator Process()
		{
			yield return WaitLoadingImage();
			global::Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain", -1, 0);
			SingletonBehaviour<Fade>.Instance.OutOnPlane(false, GenerateLoadingContext(), transportationImage);
			// The returned request is kept so that a login error can restart with it in
			// OnCompleteError.
			previousApi = HttpManager.I.HttpManagerStart(OnLogin, previousApi);
			yield break;
		}

		protected override void OnLogin(Error error, President.Models.LoginModel model)
		{
			if (!error.hasError)
			{
				var prefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
				// A successful login copies the saved region to the API requester before the base
				// handler continues.
				SingletonBehaviour<ApiRequester>.Instance.cityRegion = prefs.region;
			}

			if (model != null && model.user != null)
				global::Debug.Log ("testUserId:" + model.user.id);
			base.OnLogin (error, model);

		}

		protected override void OnCompleteError (bool flag, Error error)
		{
			HttpManager.I.HttpManagerStart (OnLogin, previousApi);
		}

		protected override void Forward()
		{
			this.Enter<StartingState> ((s) => 
			{
				s.Setup(StartingState.LoginType.Single,false,true);
			});
		}
	}
}
