/*
 * Request for /user-settings/check-password that sends one password. The outcome is read as a
 * SuccessModel, whose success flag and reason report the result.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/user-settings/check-password")]
    public class CheckParentalPassword : Networking.Api<SuccessModel>
    {
        [Networking.PostParam("password")]
        protected string m_password;

        public CheckParentalPassword(string password)
        {
            m_password = password;
        }
    }
}
