/// <summary>
/// The calls into the device's platform layer. Answers that take time come back as messages to
/// NativeReceiver.
/// </summary>
public interface INative
{
	GoogleAccount[] getGoogleAccounts();
	string getUniqueDeviceId();
	/// <summary>
	/// Both hosts are passed in the same call.
	/// </summary>
	void setHost(string apiHost, string assetHost);
	void setSidToken(string token);
	bool createRegistrationId();
	int getNativeVersionCode();
	string getNativeVersionName();
	string getDefaultUserAgent();
	/// <summary>
	/// Returns the referrer as UserFromAttributeData rather than as a string.
	/// </summary>
	UserFromAttributeData getInstallReferrer();
	bool checkReferrerSendToAppBrowser();
	bool publishInstallToFacebook();
	bool isAchievementServiceAvailable();
	bool isAchievementServiceConnected();
	/// <summary>
	/// Takes the whole AchievementModel, not only an id.
	/// </summary>
	void unlockAchievement(AchievementModel achievement);
	void showAchievementsList();
	void authAchievementService();
	void unauthAchievementService();
	string getServiceUserIdentifier();
	string getServiceUserKey();
	void deriveAuthInfo();
	void GetPurchaseData();
	void setAcv(int version);
	void setAcvMinor(int version);
	bool isInstallPackage(string packageName);
	/// <summary>
	/// Both share calls take the message text and the image as raw bytes.
	/// </summary>
	void shareTwitter(string message, byte[] image);
	void shareFacebook(string message, byte[] image);
}
