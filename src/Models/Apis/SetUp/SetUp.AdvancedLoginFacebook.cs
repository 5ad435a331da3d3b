/*
 * Facebook variant of the login request. It posts accountId and deviceId to
 * /registers/auth-facebook, is marked UseDefaultKey like the other login requests, and reads the
 * reply as AdvancedLoginResponse.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-facebook")]
    [UseDefaultKey]
    public class AdvancedLoginFacebook : Api<AdvancedLoginResponse>
    {
        [PostParam("accountId")]
        protected string m_accountId;

        [PostParam("deviceId")]
        protected string m_deviceId;

        public AdvancedLoginFacebook(string accountId, string deviceId)
        {
            m_accountId = accountId;
            m_deviceId = deviceId;
        }
    }
}
