// Stand-in for the game's platform bridge, the Java/Objective-C plug-in behind the game's Native class: the
// device's game service (sign-in, achievements), the store (item prices, purchases), push registration, local
// notifications, sharing, installed apps, the install referrer and the analytics events. The game service signs in
// only as the device's account, set in UNITY_STANDIN_ACCOUNT ("identifier,display name"), which the device's
// Google account list then holds; without it sign-in fails and the list is empty. The store lists nothing and every
// purchase fails (nothing is ever paid), nothing is shared or scheduled, and no push token is made. Like the real
// plug-in, it answers asynchronously with a message (the name of a method and a string) sent, on the next frame,
// to the scene's objects; the game's NativeReceiver takes them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlatformBridge {
	// The store the game buys from: none here.
	public const int NoMarket = 0;

	public static string deviceId { get { return SystemInfo.deviceUniqueIdentifier; } }
	public static int marketType { get { return NoMarket; } }
	public static int versionCode { get { return 0; } }
	public static string versionName { get { return string.Empty; } }
	public static string userAgent { get { return "Mozilla/5.0 (Linux; Android; Unity stand-in)"; } }

	// The device's account: its identifier and display name; null when the device has none.
	internal static readonly string[] account = ReadAccount();
	// The game service's token of the current sign-in; null while signed out.
	static string s_platformKey;

	static string[] ReadAccount() {
		var value = Environment.GetEnvironmentVariable("UNITY_STANDIN_ACCOUNT");
		if (string.IsNullOrWhiteSpace(value)) return null;
		var parts = value.Split(new[] { ',' }, 2);
		return new[] { parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : parts[0].Trim() };
	}

	// Game service: available with the device's account, connected once signed in as it.
	public static bool isGameServiceAvailable { get { return account != null; } }
	public static bool isGameServiceConnected { get { return s_platformKey != null; } }
	public static string gameServiceUserIdentifier { get { return isGameServiceConnected ? account[0] : string.Empty; } }
	public static string gameServiceUserKey { get { return isGameServiceConnected ? account[0] : string.Empty; } }

	public static void SignInGameService() {
		if (account != null) s_platformKey = Guid.NewGuid().ToString("N");
		Reply("onGameServiceSignIn", "{\"succeeded\":" + (isGameServiceConnected ? "true" : "false") + "}");
	}

	public static void SignOutGameService() {
		s_platformKey = null;
	}

	// The signed-in account as the game's AuthInfo reads it; empty while signed out.
	public static void DeriveAuthInfo() {
		Reply("DeriveAuthInfo", !isGameServiceConnected ? string.Empty : System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> {
			{ "accountName", account[1] }, { "key", account[0] }, { "platformKey", s_platformKey }, { "url", string.Empty } }));
	}

	public static void UnlockAchievement(string key) {
	}

	public static void ShowAchievements() {
	}

	public static string[] GetGoogleAccountNames() {
		return account != null ? new[] { account[0] } : new string[0];
	}

	// Store: no item has a price and every purchase fails.
	public static void RequestItemPrices() {
		Reply("ReceiveItemPriceData", string.Empty);
	}

	public static void RequestPurchase(string name, string productId, string requestPage) {
		Reply("paymentsFinished", productId);
	}

	public static void SetHost(string apiHost, string assetHost) {
	}

	public static void SetSessionToken(string token) {
	}

	// Push notifications: no token can be made.
	public static bool CreateRegistrationId() {
		return false;
	}

	// Local notifications: nothing is scheduled.
	public static void ScheduleNotification(int id, DateTime at, string title, string message, string url) {
	}

	public static void CancelNotifications() {
	}

	public static bool IsInstalled(string packageName) {
		return false;
	}

	public static void Share(string service, string message, byte[] image) {
		Reply("ScreenShotShareSucceed", "false");
	}

	public static void SetCompatibilityVersion(int version) {
	}

	public static void SetCompatibilityMinorVersion(int version) {
	}

	// Analytics: events go nowhere.
	public static void TrackEvent(string name) {
	}

	public static void TrackRevenue(string name, double amount, string currency) {
	}

	static readonly List<KeyValuePair<string, string>> s_replies = new List<KeyValuePair<string, string>>();
	static Sender s_sender;

	static void Reply(string method, string message) {
		s_replies.Add(new KeyValuePair<string, string>(method, message));
		if (s_sender == null) {
			var go = new GameObject("PlatformBridge");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_sender = go.AddComponent<Sender>();
		}
	}

	// Delivers the queued replies, one frame after they were made, to every object that has the method.
	sealed class Sender : MonoBehaviour {
		void Update() {
			if (s_replies.Count == 0) return;
			var replies = s_replies.ToArray();
			s_replies.Clear();
			foreach (var reply in replies)
				foreach (var go in FindObjectsOfType<GameObject>())
					go.SendMessage(reply.Key, reply.Value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
