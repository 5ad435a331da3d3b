/*
 * Request for /registers/create-google-account that sends account, accountKey and password from
 * the constructor. As with the Google login request, the caller chooses which of accountKey and
 * password to fill. The reply type is None.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/create-google-account")]
    public class RegisterGoogleAccount : Networking.Api<None>
    {
        [Networking.PostParam("account")]
        protected string m_account;

        [Networking.PostParam("accountKey")]
        protected string m_accountKey;

        // NOTE どちらかで動作
        [Networking.PostParam("password")]
        protected string m_password;

        public RegisterGoogleAccount(string account, string accountKey, string password)
        {
            m_account = account;
            m_accountKey = accountKey;
            m_password = password;
        }
    }
}
