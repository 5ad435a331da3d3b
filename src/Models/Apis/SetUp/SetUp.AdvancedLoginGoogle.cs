/*
 * Google variant of the login request for /registers/auth-google. It sends account, accountKey,
 * password and deviceId, is marked UseDefaultKey, and reads the reply as AdvancedLoginResponse.
 * The constructor copies all four values without checking them, so the caller decides which of
 * accountKey and password to fill.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-google")]
    [UseDefaultKey]
    public class AdvancedLoginGoogle : Api<AdvancedLoginResponse>
    {
        [PostParam("account")]
        protected string m_account;

        [PostParam("accountKey")]
        protected string m_accountKey;

        // NOTE どちらかで動作
        [PostParam("password")]
        protected string m_password;

        [PostParam("deviceId")]
        protected string m_deviceId;

        public AdvancedLoginGoogle(string account, string accountKey, string password, string deviceId)
        {
            m_account = account;
            m_accountKey = accountKey;
            m_password = password;
            m_deviceId = deviceId;
        }
    }
}
