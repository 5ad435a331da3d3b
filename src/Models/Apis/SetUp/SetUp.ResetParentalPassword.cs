/*
 * Request for /user-settings/reset-password that sends a single password and reads the result as a
 * SuccessModel with a success flag and a reason.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/user-settings/reset-password")]
    public class ResetParentalPassword : Networking.Api<SuccessModel>
    {
        [Networking.PostParam("password")]
        protected string m_password;

        public ResetParentalPassword(string password)
        {
            m_password = password;
        }
    }
}
