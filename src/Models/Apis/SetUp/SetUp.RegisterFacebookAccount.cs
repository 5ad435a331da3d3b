/*
 * Request for /registers/create-facebook-account that sends only the accountId given to the
 * constructor, with None as its reply type.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/create-facebook-account")]
    public class RegisterFacebookAccount : Networking.Api<None>
    {
        [Networking.PostParam("accountId")]
        protected string m_accountId;

        public RegisterFacebookAccount(string accountId)
        {
            m_accountId = accountId;
        }
    }
}
