/*
 * Runs the opening load sequence, then enters PrepareGridState. Proc sets the order: a session
 * request for players who already have a token, the login request, then waits for asset downloads,
 * for Forward to mark login done and for the current area's assets, and finally platform
 * registration on a first login. WaitForLoadDef runs alongside, updating progress and releasing
 * the login request's wait signal once definitions are ready. TryShowTips is called at several
 * points, so whichever condition is met last fades out the loading screen.
 */
using System.Collections;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;

namespace President.App.MainStates
{
	/// <summary>
	/// 初期設定後、PrepareGridStateに遷移する。
	/// </summary>
	public class PseudoOpeningState : LoginState
	{
		private bool m_completed = false;
		private bool m_setDefProgress = false;
		private Api previousApi;

		private int m_companyId;
		private int m_recommendId;

		private bool m_loadDefCompleted = false;

		public PseudoOpeningState( ) { }

		public void SetCompanyId(int companyId, int recommendId) {
			m_companyId = companyId;
			m_recommendId = recommendId;
		}

		protected override void EnterImpl()
		{
			// テレビノイズを掛けて画面を隠す
			var camera = SingletonBehaviour<GridCamera>.Instance;
			// The noise hides the screen during loading; for players who are not new it is turned
			// off just below.
			if ((Object)camera != (Object)null) {
				var effect = SingletonBehaviour<GridCamera>.Instance.ScreenEffect;
				if ((Object)effect != (Object)null) {
					effect.camera.depth = 1.0f;
					effect.gameObject.SetActive(true);
					if ((Object)effect.RenderingPlane != (Object)null) {
						Material material = effect.RenderingPlane.renderer.material;
						material.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");
						effect.SetNoisePower(0.02F);
						
						material.SetFloat("_NoiseWaveSize", 20.0F);
						material.SetFloat("_NoiseSpeed", -0.7F);
					}
				}
			}

			if (!manager.isNewUser) {
				DisableTVEffect();
			}

			StartCoroutine(Proc());
		}

		private IEnumerator WaitForLoadDef()
		{
			while (!DefManager.isInitialized) {
				TrySetProgress();
				yield return null;
			}
			m_loadDefCompleted = true;
			TryShowTips();
			if (previousApi != null) {
				previousApi.SetWaitSignal(false);
			}
		}

		private IEnumerator StartAcquireSession()
		{
			bool succeeded = false;
			// Each failed attempt goes through ProcessError, and once that ends a new session
			// request is sent; the loop ends only on success.
			while (!succeeded) {
				bool finished = false;
				var api = new Models.Apis.CreateSession();
				yield return api.RequestWithRetry<None>((Error e, None res, WWW www) => {
					if (!e.hasError) {
						HttpManager.Instance.StoreSessionInfo(www.responseHeaders["X-BRAROVIK-BCITY-SESSION"]);
						succeeded = true;
						finished = true;
					} else {
						ProcessError(e, (Error ee) => {
							finished = true;
						}, Panel.Layer.FRONTMOST);
					}
				});
				// finished stays false until the callback or its error handling ends, so the next
				// attempt never starts early.
				while (!finished) {
					yield return null;
				}
			}
		}

		private IEnumerator Proc()
		{
			TrySetProgress();
			TryShowTips();

			// An empty saved token counts as a first login: no session is requested first, and a
			// platform account is registered at the end.
			bool isFirstLogin = string.IsNullOrEmpty(Main.Instance.playerPrefsModel.token);
			if (!isFirstLogin) {
				yield return StartCoroutine(StartAcquireSession());
			}

			// The last argument is true while definitions are still loading; WaitForLoadDef later
			// calls SetWaitSignal(false) on the returned request.
			previousApi = HttpManager.I.HttpManagerStart( OnLogin, previousApi, true, m_companyId, m_recommendId, !m_loadDefCompleted );

			StartCoroutine(WaitForLoadDef());

			// ダウンロードが終わるまで待つ
			while (AssetVersionManager.Instance.isLoading) {
				yield return null;
			}
			TryShowTips();
			ObjSerializer.Dump();
			var prefs = Main.Instance.playerPrefsModel;
			prefs.opening = true;
			prefs.Save();

			// m_completed is set by Forward, which skips it while an error is being processed.
			while (!m_completed) {
				yield return null;
			}

			bool loaded = false;
			AssetDownloader.Instance.RequestDownload( manager.currentLoginModel.areas.GetByHash( manager.currentLoginModel.self.currentAreaHash ).def.assetLocation, (bool x) => loaded = x );
			while (!loaded) {
				yield return null;
			}

			if (isFirstLogin) {
				TryRegisterPlatformAccount();
			}

			manager.RegisterAssetIndexUpdateHandler();

			Application.backgroundLoadingPriority = ThreadPriority.Low;
			manager.State<Main>().Enter<PrepareGridState>();
		}

		private void TryRegisterPlatformAccount()
		{
			var account = this.manager.accountUtil;
			if (account.isConnected) {
				account.DeriveAuthInfo(HandleDerive);
			}
		}

		private void HandleDerive(CTuple<bool, AccountUtil.AuthInfo> result)
		{
			if (result.first) {
				var registerAccount = Models.Apis.RegisterAccount.Create(result.second);
				registerAccount.RequestWithRetry<Models.Apis.RegisterAccount.Result>((e, r) => {
					if (!e.hasError) {
						this.settings.platform = true;
					}
				});
			}
		}

		protected override void OnCompleteError( bool flag, Error error )
		{
			// After a login error the login is started again, passing in the previous request.
			previousApi = HttpManager.I.HttpManagerStart( OnLogin, previousApi, true, m_companyId, m_recommendId, !m_loadDefCompleted );
		}

		public override void OnBack()
		{
		}

		protected override void Forward()
		{
			if (errorProcessing) {
				return;
			}

			// 完了
			m_completed = true;
		}

		private void TrySetProgress()
		{
			// WaitForLoadDef calls this every frame, so progress display is attached once, as soon
			// as a loading context exists.
			if (!m_setDefProgress && DefManager.loadingContext != null) {
				Fade.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DATALOADING));
				Fade.Instance.SetProgress(DefManager.loadingContext);
				m_setDefProgress = true;
			}
		}

		private void TryShowTips()
		{
			// Fades out only when tips are inactive, the grid camera exists, asset loading has
			// ended and definitions are ready; for new users the fade camera renders into the
			// screen effect's capture texture.
			if (!Fade.Instance.IsActivatedTips
				&& SingletonBehaviour<GridCamera>.Instance
				&& !Singleton<AssetVersionManager>.Instance.isLoading
				&& DefManager.isInitialized
				) {
				if (this.manager.isNewUser) {
					Fade.Instance.camera.targetTexture = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.CaptureTexture;
				}
				Fade.Instance.OutImmediate(true);
			}
		}
	}
}
