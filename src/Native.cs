/*
 * Singleton INative implementation in which every member forwards to PlatformBridge by reading a
 * bridge property or calling a bridge method. Static helpers cover the platform check, the market
 * type, purchases and named analytics events. Instance members cover account names, device and
 * version data, hosts and the session token, push registration, game service sign-in and
 * achievements, compatibility versions, installed-package checks and sharing. A few members answer
 * with fixed values and do not call the bridge.
 */
using UnityEngine;

/// <summary>
/// The game's bridge to the device's platform plug-in (PlatformBridge): game service and
/// achievements, store, push registration, sharing, and the analytics events.
/// </summary>
public class Native : INative
{
	/// <summary>
	/// Created once when the class is initialized; Instance always returns this same object.
	/// </summary>
	private static readonly INative s_instance = new Native();

	public static INative Instance
	{
		get { return s_instance; }
	}

	public static bool isAndroid
	{
		// Reads Unity's runtime platform, so this is true only when the game runs on Android.
		get { return Application.platform == RuntimePlatform.Android; }
	}

	public static int GetMarketType()
	{
		return PlatformBridge.marketType;
	}

	public static void RequestPurchase(string name, string productId, string requestPage)
	{
		PlatformBridge.RequestPurchase(name, productId, requestPage);
	}

	#region analytics

	public static void TrackAdjustSessionStartEvent() { PlatformBridge.TrackEvent("session_start"); }
	public static void TrackAdjustFollow() { PlatformBridge.TrackEvent("follow"); }
	public static void TrackAdjustShowdown() { PlatformBridge.TrackEvent("showdown"); }
	public static void TrackAdjustAttackOtherCities() { PlatformBridge.TrackEvent("attack_other_cities"); }
	public static void TrackAdjustRouletteSpin() { PlatformBridge.TrackEvent("roulette_spin"); }
	public static void TrackAdjustInAppPurchase(string productId) { PlatformBridge.TrackEvent("in_app_purchase"); }

	public static void TrackAdjustCompletionMileStoneLevel(int level)
	{
		// The level is appended to the event name; for example, level 5 sends milestone_level_5.
		PlatformBridge.TrackEvent("milestone_level_" + level);
	}

	public static void TrackAdjustRevenueEvent(double price, string currencyCode)
	{
		// Price and currency code go to TrackRevenue under one fixed event name.
		PlatformBridge.TrackRevenue("revenue", price, currencyCode);
	}

	#endregion

	public GoogleAccount[] getGoogleAccounts()
	{
		// Each account name from the bridge becomes one account.
		var names = PlatformBridge.GetGoogleAccountNames();
		var accounts = new GoogleAccount[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// The name serves as both key and name, and the result has the same length and order
			// as names.
			accounts[i] = new GoogleAccount { key = names[i], name = names[i] };
		}
		return accounts;
	}

	public string getUniqueDeviceId() { return PlatformBridge.deviceId; }
	public void setHost(string apiHost, string assetHost) { PlatformBridge.SetHost(apiHost, assetHost); }
	public void setSidToken(string token) { PlatformBridge.SetSessionToken(token); }
	public bool createRegistrationId() { return PlatformBridge.CreateRegistrationId(); }
	public int getNativeVersionCode() { return PlatformBridge.versionCode; }
	public string getNativeVersionName() { return PlatformBridge.versionName; }
	public string getDefaultUserAgent() { return PlatformBridge.userAgent; }

	/// <summary>
	/// No install referrer: the game was not installed through a campaign.
	/// </summary>
	public UserFromAttributeData getInstallReferrer() { return new UserFromAttributeData(); }

	/// <summary>
	/// Fixed false, without calling the bridge.
	/// </summary>
	public bool checkReferrerSendToAppBrowser() { return false; }
	/// <summary>
	/// Fixed false, without calling the bridge.
	/// </summary>
	public bool publishInstallToFacebook() { return false; }
	public bool isAchievementServiceAvailable() { return PlatformBridge.isGameServiceAvailable; }
	public bool isAchievementServiceConnected() { return PlatformBridge.isGameServiceConnected; }
	/// <summary>
	/// Only the achievement's key is passed to the bridge.
	/// </summary>
	public void unlockAchievement(AchievementModel achievement) { PlatformBridge.UnlockAchievement(achievement.key); }
	public void showAchievementsList() { PlatformBridge.ShowAchievements(); }
	public void authAchievementService() { PlatformBridge.SignInGameService(); }
	public void unauthAchievementService() { PlatformBridge.SignOutGameService(); }
	public string getServiceUserIdentifier() { return PlatformBridge.gameServiceUserIdentifier; }
	public string getServiceUserKey() { return PlatformBridge.gameServiceUserKey; }
	public void deriveAuthInfo() { PlatformBridge.DeriveAuthInfo(); }
	public void GetPurchaseData() { PlatformBridge.RequestItemPrices(); }
	/// <summary>
	/// Major and minor compatibility versions are set through separate bridge calls.
	/// </summary>
	public void setAcv(int version) { PlatformBridge.SetCompatibilityVersion(version); }
	public void setAcvMinor(int version) { PlatformBridge.SetCompatibilityMinorVersion(version); }
	public bool isInstallPackage(string packageName) { return PlatformBridge.IsInstalled(packageName); }
	/// <summary>
	/// Both share methods call Share with a fixed target string, the message and the image bytes.
	/// </summary>
	public void shareTwitter(string message, byte[] image) { PlatformBridge.Share("twitter", message, image); }
	public void shareFacebook(string message, byte[] image) { PlatformBridge.Share("facebook", message, image); }
}
