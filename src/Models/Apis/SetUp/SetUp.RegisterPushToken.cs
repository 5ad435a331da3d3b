/*
 * Request for /pushnotification/device/post that sends one token string. Unlike the other requests
 * here, its reply type is a plain string.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/pushnotification/device/post")]
    public class RegisterPushToken : Networking.Api<string>
    {
        [Networking.PostParam("token")]
        protected string m_token;

        public RegisterPushToken(string token)
        {
            m_token = token;
        }
    }
}
