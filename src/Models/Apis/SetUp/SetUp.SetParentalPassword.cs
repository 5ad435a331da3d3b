/*
 * Request for /user-settings/set-password that sends a password and its confirmation, both set
 * together at construction. The two values are not compared here, and the outcome comes back as a
 * SuccessModel.
 */
using President.Networking;

namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/user-settings/set-password")]
    public class SetParentalPassword : Networking.Api<SuccessModel>
    {
        [Networking.PostParam("password")]
        protected string m_password;

        [Networking.PostParam("confirmPassword")]
        protected string m_confirmPassword;

        public SetParentalPassword(string password, string confirmPassword)
        {
            m_password = password;
            m_confirmPassword = confirmPassword;
        }
    }
}
