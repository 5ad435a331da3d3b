/*
 * Login request for /registers/auth-bcity that takes the email, password and device id in its
 * constructor and reads the reply as AdvancedLoginResponse. Like the Facebook and Google login
 * requests, it is marked UseDefaultKey.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [EntryPoint("/registers/auth-bcity")]
    [UseDefaultKey]
    public class AdvancedLogin : Api<AdvancedLoginResponse>
    {
        [PostParam("email")]
        protected string m_email;

        [PostParam("password")]
        protected string m_password;

        [PostParam("deviceId")]
        protected string m_deviceId;

        public AdvancedLogin(string email, string password, string deviceId)
        {
            m_email = email;
            m_password = password;
            m_deviceId = deviceId;
        }
    }
}
