// Stand-in for the game's platform bridge, the Java/Objective-C plug-in behind the game's Native class: the
// device's game service (sign-in, achievements), the store (item prices, purchases), push registration, local
// notifications, sharing, installed apps, the install referrer and the analytics events. None of these services
// is available here: sign-in fails, the store lists nothing and every purchase fails (nothing is ever paid),
// nothing is shared or scheduled, and no push token is made. Like the real plug-in, it answers asynchronously
// with a message (the name of a method and a string) sent, on the next frame, to the scene's objects; the
// game's NativeReceiver takes them.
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

	// Game service: never available, so never connected.
	public static bool isGameServiceAvailable { get { return false; } }
	public static bool isGameServiceConnected { get { return false; } }
	public static string gameServiceUserIdentifier { get { return string.Empty; } }
	public static string gameServiceUserKey { get { return string.Empty; } }

	public static void SignInGameService() {
		Reply("onGameServiceSignIn", "{\"succeeded\":false}");
	}

	public static void SignOutGameService() {
	}

	public static void DeriveAuthInfo() {
		Reply("DeriveAuthInfo", string.Empty);
	}

	public static void UnlockAchievement(string key) {
	}

	public static void ShowAchievements() {
	}

	public static string[] GetGoogleAccountNames() {
		return new string[0];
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
