/*
 * Bridges native platform callbacks into C# events and exposes native services back to the game.
 * NativeReceiver is a singleton behaviour whose methods take string or bool payloads, decode JSON
 * where needed, and raise events for sign-in, achievements, auth info, purchases, terms and
 * screenshot sharing. NetworkNative wraps the INative instance from Native.Instance in static
 * calls, and its achievement calls check the service's connection state first. The remaining
 * classes are data shapes for achievements, Google accounts and install-referrer attribution.
 */
using UnityEngine;
using System;
using President;

public class NativeReceiver : President.SingletonBehaviour<NativeReceiver>
{
	/// <summary>
	/// Each event starts with an empty lambda, so it is non-null and can be raised before anyone
	/// subscribes.
	/// </summary>
	public event Action<string> OnReceiveRegistrationId = (string registrationId) => {
	};

	public event Action<string> OnReceiveAchievementUpdated = (string achievementId) => {
	};

	public event Action<string> OnReceiveAchievementUnlock = (string achievementId) => {
	};

	public event Action<string> OnReceivePurchaseDetail = (string detailList) => {
	};

	public event Action<bool> OnSignin = (bool succeeded) => {
	};

	public event Action<President.AccountUtil.AuthInfo> OnDeriveAuthInfo = (President.AccountUtil.AuthInfo ifno) => {
	};

	public event Action<string> OnBuyItem = (string productId) => {
	};

	public event Action<string> OnFailedToBuyItem = (string productId) => {
	};

	public event Action OnOpenTerm = () => {
	};

	public event Action<bool> OnScreenShotShareSNS = (bool x) => {
	};

    void Awake()
    {
        // Chains the two achievement events: every id that onAchievementUpdated accepts is raised
        // again through OnReceiveAchievementUnlock by SendAchievementUnlock.
        OnReceiveAchievementUpdated += SendAchievementUnlock;
    }

    // MonoBehaviourの中にクラス？
    class SigninResult
    {
        /// <summary>
        /// JSON shape of the sign-in callback; the attribute maps the key "succeeded" onto the
        /// private field, and the property only exposes it for reading.
        /// </summary>
        [President.SerializableField("succeeded")]
        bool m_succeeded;
        public bool succeeded { get { return m_succeeded; } }
    }

    class AchievementUpdated
    {
        [President.SerializableField("achievementId")]
        string m_achievementId;
        public string achievementId { get { return m_achievementId;} }
		/// <summary>
		/// The status code is held as an XorInt and turned into a plain int by an implicit
		/// conversion when the property is read.
		/// </summary>
		[President.SerializableField("statusCode")]
		XorInt m_statusCode;
		public int statusCode { get { return m_statusCode;} }
    }
	// アクションは行わずにメッセージを通知
    public void SendAchievementUnlock (string achievementId)
    {
		OnReceiveAchievementUnlock.SafeInvoke (achievementId);
    }
	
	public void setGCMRegistrationId (string RegistrationId)
	{
		OnReceiveRegistrationId.SafeInvoke (RegistrationId);
	}

	public void AchievementServiceSingIn(bool succeeded)
	{
		OnSignin (succeeded);
	}

	/// <summary>
	/// Subscribers get null when the payload is empty or fails to parse, so they must handle a null
	/// AuthInfo.
	/// </summary>
	public void DeriveAuthInfo (string authInfo)
	{
			OnDeriveAuthInfo.SafeInvoke (GetAuthInfo (authInfo));
	}

	President.AccountUtil.AuthInfo GetAuthInfo (string authInfo)
	{
		if (string.IsNullOrEmpty (authInfo)) 
		{
			return null;
		}

		President.AccountUtil.AuthInfo resultModel;

		// A parse failure is logged as a warning and becomes null instead of propagating back to
		// the native caller.
		try {
			resultModel = President.Serializer.jsonSerializer.Deserialize<President.AccountUtil.AuthInfo> (authInfo);
		} catch (Exception e) {
			Debug.LogWarning (e);
			resultModel = null;
		}
		return resultModel;
	}

    /// <summary>
    /// Decodes the sign-in payload and passes on only its succeeded flag.
    /// </summary>
    void onGameServiceSignIn(string json)
    {
        var model = President.Serializer.jsonSerializer.Deserialize<SigninResult>(json);
        AchievementServiceSingIn(model.succeeded);
    }

    void onAchievementUpdated(string json)
    {
        var model = President.Serializer.jsonSerializer.Deserialize<AchievementUpdated>(json);
		// Only status codes 0 and 3003 are passed on; any other code drops the callback. Example:
		// achievementId "a1" with statusCode 3003 raises OnReceiveAchievementUpdated("a1"), while
		// statusCode 1 raises nothing.
		if(model.statusCode==0 || model.statusCode == 3003 ){
			OnReceiveAchievementUpdated(model.achievementId);
		}
    }

	public void ReceiveItemPriceData (string json)
	{
		// The JSON is passed through undecoded, so parsing is left to the subscribers.
		OnReceivePurchaseDetail.SafeInvoke (json);
    }

    public void buyItem(string productId)
    {
        Debug.Log("[Purchase] buyItem: " + productId);
        if(OnBuyItem != null)
        {
            OnBuyItem(productId);
        }
    }

    /// <summary>
    /// Reports a failed purchase: it raises OnFailedToBuyItem, not OnBuyItem, with the product id.
    /// </summary>
    public void paymentsFinished(string productId)
    {
        Debug.Log("[Purchase] failedToBuyItem: " + productId);
        if (OnFailedToBuyItem != null)
        {
            OnFailedToBuyItem(productId);
        }
    }

    void OpenTerm()
    {
        OnOpenTerm.SafeInvoke();
    }

    public void OnScreenShotShare(bool success){
		Debug.Log("投稿判定:{0}",success);
		OnScreenShotShareSNS (success);
	}

	/// <summary>
	/// The share result arrives as text, and only the exact, case-sensitive string "true" counts as
	/// success. Example: "True", "1" or null all become false.
	/// </summary>
	public void ScreenShotShareSucceed (string success)
	{
		Debug.Log ("Receive share {0}",success);
		OnScreenShotShare("true" == success);
	}
}

/// <summary>
/// Achievement record passed to NetworkNative.unlockAchievement; id is stored as an XorInt and read
/// back as an int.
/// </summary>
public class AchievementModel
{
	[President.SerializableField("id")]
	XorInt m_id;
	public int id { get { return m_id; } }

	[President.SerializableField("key")]
	string m_key;
	public string key { get { return m_key; } }

	[President.SerializableField("count")]
	protected long m_count;
	public long count { get { return m_count; } }
		
	[President.SerializableField("depositCompleted")]
	protected bool m_depositCompleted;
	public bool depositCompleted { get { return m_depositCompleted; } }
}

/// <summary>
/// Static facade: each call resolves Native.Instance again through the native property.
/// </summary>
public static class NetworkNative {
	static INative native
	{
		get
		{
			return Native.Instance;
		}
	}

	public static GoogleAccount[] getGoogleAccounts ()
	{
		return native.getGoogleAccounts ();
	}

	public static string getUniqueDeviceId ()
	{
		return native.getUniqueDeviceId ();
	}

	public static void setHost ()
	{
		native.setHost("https://" + President.Models.PlayerPrefsModel.Load ().region + "." + President.SingletonBehaviour<President.Networking.Credentials>.Instance.apiHost
		              , "https://" + President.SingletonBehaviour<President.Networking.Credentials>.Instance.assetHost);
	}

	public static void setSidToken (string token)
	{
		native.setSidToken(token);
	}

	public static bool createRegistrationId ()
	{
		Debug.Log("Request Push Notification Token.");
		return native.createRegistrationId();
	}

	public static int getNativeVersionCode ()
	{
		return native.getNativeVersionCode 	();
	}

	public static string getNativeVersionName ()
	{
		return native.getNativeVersionName	();
	}

	public static string getDefaultUserAgent ()
	{
		return native.getDefaultUserAgent	();
	}

	public static UserFromAttributeData getInstallReferrer ()
	{
		return native.getInstallReferrer	();
	}

	public static bool checkReferrerSendToAppBrowser ()
	{
		return native.checkReferrerSendToAppBrowser();
	}

	public static bool publishInstallToFacebook ()
	{
		return native.publishInstallToFacebook();
	}

	public static bool isAchievementServiceAvailable()
	{
		return native.isAchievementServiceAvailable();
	}

	public static bool isAchievementServiceConnected()
	{
		// The && short-circuits, so the native connection check is only made when the service
		// reports itself available.
		return native.isAchievementServiceAvailable() && native.isAchievementServiceConnected();
	}

	public static void unlockAchievement (AchievementModel achievement)
	{
		// Unlock and list requests are dropped when the service is not connected. Unlike
		// isAchievementServiceConnected above, availability is not checked first.
		if(native.isAchievementServiceConnected()){
			native.unlockAchievement(achievement);
		}
	}

	public static void showAchievementsList ()
	{
		if(native.isAchievementServiceConnected()){
			native.showAchievementsList();
		}
	}

	public static void authAchievementService ()
	{
		native.authAchievementService();
	}
}

/// <summary>
/// JSON shape that pairs the device's Google accounts with a device id.
/// </summary>
public class GoogleAccounts
{
	[President.SerializableField("googleAccounts")]
	public GoogleAccount[] googleAccounts;

	[President.SerializableField("deviceId")]
	public string deviceId;
}

public class GoogleAccount
{
	[President.SerializableField("key")]
	public string key;

	[President.SerializableField("name")]
	public string name;
}

/// <summary>
/// Attribution fields returned by getInstallReferrer; unlike the other models, these fields carry
/// no serialization attributes.
/// </summary>
public class UserFromAttributeData
{
	public string fromCode;
	public string fromParam;
	public string fromAffiliate;

	public void printData()
	{
		Debug.Log ("fromCode: " + this.fromCode + ", fromParam: " + this.fromParam + ", fromAffiliate: " + this.fromAffiliate);
	}
}
