using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// 引き継ぎ利用リクエスト
	/// セッションを認可させて、コードにひも付けられたアカウント情報で
	/// ログイン結果を返す
	/// </summary>
	[EntryPoint("/registers/use-code")]
    public class UseToken : Api<AdvancedLoginResponse>
    {
		/// <summary>
		/// コード
		/// </summary>
		[PostParam("code")]
        protected string m_code;
    
		/// <summary>
		/// デバイスID
		/// </summary>
		[PostParam("deviceId")]
		protected string m_deviceId;

		/// <summary>
		/// Both values are posted as given, and the response has the same shape as an account
		/// switch.
		/// </summary>
		public UseToken(string code, string deviceId)
		{
			m_code = code;
			m_deviceId = deviceId;
		}
	}
}
