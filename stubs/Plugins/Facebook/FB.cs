// Stand-in for the Facebook SDK's FB API. Facebook's service is not reachable here: Init completes, Login signs in
// as the device's account (UNITY_STANDIN_ACCOUNT, see PlatformBridge) with a new access token, or fails without
// one, and every other request answers its callback with an error.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

// The answer to a Facebook request: its text, or an error.
public class FBResult {
	public FBResult(string text, string error = null) {
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB {
	const string NotAvailable = "not available";

	public static bool IsInitialized { get; private set; }
	static string s_accessToken;

	public static bool IsLoggedIn { get { return s_accessToken != null; } }
	public static string AccessToken { get { return s_accessToken ?? ""; } }
	public static string UserId { get { return IsLoggedIn ? PlatformBridge.account[0] : ""; } }
	public static string AppId { get { return ""; } }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity = null) {
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void ActivateApp() {
	}

	public static void Login(string scope, FacebookDelegate callback = null) {
		if (PlatformBridge.account == null) {
			Fail(callback);
			return;
		}
		s_accessToken = Guid.NewGuid().ToString("N");
		if (callback != null) callback(new FBResult(System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> {
			{ "user_id", UserId }, { "access_token", s_accessToken }, { "granted_permissions", scope } })));
	}

	public static void Logout() {
		s_accessToken = null;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null) {
		Fail(callback);
	}

	public static void AppRequest(string message, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null) {
		Fail(callback);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
			FacebookDelegate callback) {
		Fail(callback);
	}

	static void Fail(FacebookDelegate callback) {
		if (callback != null) callback(new FBResult(null, NotAvailable));
	}

	// App event logging sends nothing.
	public static class AppEvents {
		public static void LogPurchase(float logPurchase, string currency = "USD") {
		}
	}

	// Base of the loaders that pick a backend built into the app.
	public abstract class CompiledFacebookLoader : MonoBehaviour {
		protected abstract IFacebook fb { get; }
	}

	// Base of the loaders that fetch a backend class by name.
	public abstract class RemoteFacebookLoader : MonoBehaviour {
		protected abstract string className { get; }
	}
}
