/*
 * Asks the server whether an external account is registered. Callers go through Create, which
 * picks one of three subclasses that differ only in endpoint and passes it to the base Setup with
 * the auth info. The Result status is REGISTERED or NOT_REGISTERED; user ID, name and level are
 * optional and keep their defaults when absent.
 */
using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// アカウントが存在するかをリクエストする
	/// </summary>
	[UseDefaultKey] //認証のキーを使おう
	public abstract class CheckAccount : AccountApi<CheckAccount.Result>
	{
		/// <summary>
		/// IDコード
		/// </summary>
		[PostParam("accountId")]
		public string accountId;
	
		/// <summary>
		/// キー
		/// </summary>
		[PostParam("key")]
		public string key;
	
		public enum ResultType
		{
			REGISTERED,
			NOT_REGISTERED,
		}

		public class Result
		{
			/// <summary>
			/// 結果
			/// </summary>
			[SerializableField("status")]
			public ResultType result;
			
			/// <summary>
			/// 紐付いたユーザーの情報
			/// </summary>
			[SerializableField("userId"), Optional]
			public int userId;

			[SerializableField("name"), Optional]
			public string name;

			[SerializableField("level"), Optional]
			public int level;
		}
		
		protected CheckAccount()
		{
		}

		public static CheckAccount Create(AccountUtil.AuthInfo info)
		{
			CheckAccount api = null;
			// Facebook wins whenever the auth info says so; otherwise the iPhone player gets
			// GameCenter and every other platform, editor included, gets the Google variant.
			if (info.isFacebook) {
				api = new FacebookCheckAccount();
			} else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
				api = new GameCenterCheckAccount();
			} else {
				api = new GoogleCheckAccount();			
			}
			Setup(api, info);
			return api;
		}
	}

	/// <summary>
	/// GameCenter版
	/// </summary>
	[EntryPoint("/registers/status-game-center-account")]
	public class GameCenterCheckAccount : CheckAccount
	{
	}

	/// <summary>
	/// Android Google版
	/// </summary>
	[EntryPoint("/registers/status-google-account")]
	public class GoogleCheckAccount : CheckAccount
	{
		public object GetDummyResponse()
		{
			// A fixed reply with only status set, so the optional fields of the returned Result
			// keep their defaults.
			const string json = "{\"status\":\"REGISTERED\"}";
			return Serializer.jsonSerializer.Deserialize<Result>(json, null);
		}
	}

	/// <summary>
	/// Facebook版
	/// </summary>
	[EntryPoint("/registers/status-facebook-account")]
	public class FacebookCheckAccount : CheckAccount
	{
	}
}
