/*
 * Logs in as the user tied to an external account and returns an AdvancedLoginResponse. Create
 * chooses the Facebook, GameCenter or Google subclass by the same rules as the other account
 * requests, runs the base Setup, and then adds this device's ID as deviceId.
 */
using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// アカウント切り替え（GameCenter、Google、Facebook）
	/// </summary>
	[UseDefaultKey] //認証のキーを使おう
	public abstract class SwitchAccount : AccountApi<AdvancedLoginResponse>
	{
		[PostParam("deviceId")]
		protected string m_deviceId;
		
		protected SwitchAccount()
		{
		}

		public static SwitchAccount Create(AccountUtil.AuthInfo info)
		{
			SwitchAccount api = null;
			if (info.isFacebook) {
				api = new FacebookSwitchAccount();
			} else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
				api = new GameCenterSwitchAccount();
			} else {
				api = new GoogleSwitchAccount();			
			}
			Setup(api, info);
			
			// Set after Setup on the concrete instance, and read from the native layer on every
			// Create call.
			api.m_deviceId = NetworkNative.getUniqueDeviceId();
			
			return api;
		}
	}
	
	/// <summary>
	/// GameCenter版
	/// </summary>
	[EntryPoint("/registers/auth-game-center")]
	public class GameCenterSwitchAccount : SwitchAccount
	{
	}

	/// <summary>
	/// Android Google版
	/// </summary>
	[EntryPoint("/registers/auth-google")]
	public class GoogleSwitchAccount : SwitchAccount
	{
	}

	/// <summary>
	/// Facebook版
	/// </summary>
	[EntryPoint("/registers/auth-facebook")]
	public class FacebookSwitchAccount : SwitchAccount
	{
	}
}
