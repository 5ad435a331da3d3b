/*
 * Tries to switch to the game account linked to the platform account, and falls back to TitleState
 * on any failure. A chain of coroutines runs in order: Proc waits for the connection, TryAuth
 * derives auth info, TryLogin checks registration and SwitchUser performs the switch. m_authInfo
 * carries the auth info from TryAuth to both API calls. On success, the token and key are stored,
 * the prefs flags that drive StartingState's downloads are set, and PseudoOpeningState is entered.
 */
using UnityEngine;
using System.Collections;
using President.Views;
using PlayerPrefs = President.PlayerPrefs;
using President.Models;
using President.Models.Apis;
using President.Networking;
using President.Models.Defs;
using President.UI;

namespace President.App.MainStates
{
	public class SwitchByAccountState : Base
	{
		AccountUtil.AuthInfo m_authInfo;

		protected override void EnterImpl()
		{
			StartCoroutine(Proc());
		}

		IEnumerator Proc()
		{
			var startAt = Time.time;

			// Polls each frame and gives up after 10 seconds; for example, still connecting at
			// 10.2 s breaks the loop, and isConnected then decides between TryAuth and TitleState.
			while (manager.accountUtil.isConnecting)
			{
				if (Time.time - startAt > 10.0f) {
					break;
				}

				yield return 0;
			}

			if (manager.accountUtil.isConnected)
			{
				StartCoroutine(TryAuth());
			}
			else
			{
				this.Enter<TitleState>();
			}
		}

		IEnumerator TryAuth()
		{
			// Stays null until the callback answers; first holds success and second holds the auth
			// info.
			CTuple<bool, AccountUtil.AuthInfo> authInfo = null;

			manager.accountUtil.DeriveAuthInfo(info => { authInfo = info; });

			while (authInfo == null)
			{
				yield return 0;
			}

			if (authInfo.first)
			{
				m_authInfo = authInfo.second;
				StartCoroutine(TryLogin());
			}
			else
			{
				this.Enter<TitleState>();
			}
		}

		IEnumerator TryLogin()
		{
			var api = CheckAccount.Create(m_authInfo);
			var finished = false;
			var succeeded = false;
			var notRegistered = false;

			api.Request((e, r) => {
				finished = true;
				// A null response or any other result sets neither flag; only NOT_REGISTERED
				// schedules platform account registration before returning to the title.
				notRegistered = (r != null && r.result == CheckAccount.ResultType.NOT_REGISTERED);
				succeeded = (r != null && r.result == CheckAccount.ResultType.REGISTERED);
			});

			while (!finished)
			{
				yield return 0;
			}

			if (succeeded)
			{
				StartCoroutine(SwitchUser());
			}
			else
			{
				if (notRegistered)
				{
					manager.scheduleRegisterPlatformAccount = true;
				}

				this.Enter<TitleState>();
			}
		}

		IEnumerator SwitchUser()
		{
			var api = SwitchAccount.Create(m_authInfo);
			var finished = false;
			Error error = null;
			AdvancedLoginResponse response = null;
			WWW www = null;

			api.Request((e, r, w) => {
				error = e;
				response = r;
				www = w;
				finished = true;
			});

			while (!finished)
			{
				yield return 0;
			}

			if (!error.hasError)
			{
				// Stores the session token from the response header together with the response
				// key.
				global::Singleton<HttpManager>.Instance.StoreAuthInfo(
					www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"],
					response.key
				);
				var playerPrefs = manager.playerPrefsModel;
				SingletonBehaviour<ApiRequester>.Instance.cityRegion = playerPrefs.region;
				// With agreement set, StartingState skips the asset pre-download, and
				// preloadCityBundles makes it run the bundle preload instead.
				playerPrefs.agreement = true;
				playerPrefs.preloadCityBundles = true;
				playerPrefs.Save();
				manager.State<Main>().Enter<PseudoOpeningState>();
			}
			else
			{
				this.Enter<TitleState>();
			}
		}
	}
}
