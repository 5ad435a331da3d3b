namespace President.Networking
{
	/// <summary>
	/// A request that carries the platform account (Game Center, Google, Facebook) the device is
	/// signed in with.
	/// </summary>
	public abstract class AccountApi<T> : Api<T>
	{
		[PostParam("account")]
		protected string m_account;

		[PostParam("accountKey")]
		protected string m_accountKey;

		[PostParam("platformKey")]
		protected string m_platformKey;

		[PostParam("url")]
		protected string m_url;

		protected static void Setup(AccountApi<T> api, AccountUtil.AuthInfo info)
		{
			api.m_account = info.accountName;
			api.m_accountKey = info.key;
			api.m_platformKey = info.platformKey;
			api.m_url = info.url;
		}
	}
}
