using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Networking
{
	/// <summary>
	/// Sends one HTTP request through WWW: a POST of the form body when there is one, else a GET.
	/// The auth token and session the server gave come back in the headers they came in; a
	/// request that fails or outlasts ConstantsDef.wwwTimeout ends with an UNKNOWN error.
	/// </summary>
	public class HTTP : SingletonBehaviour<HTTP>
	{
		public const string TOKEN_HEADER = "X-BRAROVIK-BCITY-TOKEN";
		public const string SESSION_HEADER = "X-BRAROVIK-BCITY-SESSION";

		static readonly Logger logger = new Logger("networking.http");

		public void Request(string url, byte[] postData, Action<Error, WWW> callback, float delay, int context)
		{
			StartCoroutine(_Request(url, postData, callback, delay, context));
		}

		IEnumerator _Request(string url, byte[] postData, Action<Error, WWW> callback, float delay, int context)
		{
			var log = logger.Prefix(context);
			if (delay > 0)
			{
				yield return new WaitForSeconds(delay);
			}

			var timeout = (float)ConstantsDef.Instance.wwwTimeout.TotalSeconds;
			var startAt = Time.realtimeSinceStartup;
			var www = new WWW(url, postData, CreateHeaders());
			while (!www.isDone)
			{
				if (Time.realtimeSinceStartup - startAt > timeout)
				{
					www.Dispose();
					log.Error("timeout: {0}", url);
					callback(CreateError(), null);
					yield break;
				}
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				log.Error("{0}: {1}", url, www.error);
				callback(CreateError(), www);
				yield break;
			}

			CookieManager.I.Store(www.responseHeaders);
			callback(Error.None, www);
		}

		static Dictionary<string, string> CreateHeaders()
		{
			var headers = new Dictionary<string, string>();
			var main = SingletonBehaviour<President.App.Main>.Instance;
			if (main != null && main.playerPrefsModel != null && !string.IsNullOrEmpty(main.playerPrefsModel.token))
			{
				headers[TOKEN_HEADER] = main.playerPrefsModel.token;
			}
			var requester = SingletonBehaviour<ApiRequester>.Instance;
			if (requester != null && !string.IsNullOrEmpty(requester.session))
			{
				headers[SESSION_HEADER] = requester.session;
			}
			var cookie = CookieManager.I.Cookie;
			if (!string.IsNullOrEmpty(cookie))
			{
				headers["Cookie"] = cookie;
			}
			return headers;
		}

		static Error CreateError()
		{
			return new Error(ErrorType.UNKNOWN, GameString.GetString(Message.Common_msg.NETWORK_ERROR_CONNECTION));
		}
	}
}
