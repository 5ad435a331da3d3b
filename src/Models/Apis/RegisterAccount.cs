/*
 * Registers an external account. As with the status check, Create picks the Facebook, GameCenter
 * or Google subclass, which differ only in endpoint, and passes it through the base Setup; the
 * reply only says whether registration succeeded.
 */
using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// アカウント登録
	/// </summary>
	public abstract class RegisterAccount : AccountApi<RegisterAccount.Result>
	{
		protected RegisterAccount() {}
		
		public static RegisterAccount Create(AccountUtil.AuthInfo authInfo)
		{
			RegisterAccount api = null;
			// Facebook comes first; otherwise the iPhone player gets GameCenter and any other
			// platform gets Google.
			if (authInfo.isFacebook) {
				api = new FacebookRegisterAccount();
			} else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
				api = new GameCenterRegisterAccount();
			} else {
				api = new GoogleRegisterAccount();			
			}
			Setup(api, authInfo);
			return api;
		}

		public class Result 
		{
			[SerializableField("succeeded")]
			public bool succeeded;
		}
	}
	
	/// <summary>
	/// GameCenter版
	/// </summary>
	[EntryPoint("/registers/create-game-center-account")]
	public class GameCenterRegisterAccount : RegisterAccount
	{
	}

	/// <summary>
	/// Android Google版
	/// </summary>
	[EntryPoint("/registers/create-google-account")]
	public class GoogleRegisterAccount : RegisterAccount
	{
	}

	/// <summary>
	/// Facebook版
	/// </summary>
	[EntryPoint("/registers/create-facebook-account")]
	public class FacebookRegisterAccount : RegisterAccount
	{
	}
}
