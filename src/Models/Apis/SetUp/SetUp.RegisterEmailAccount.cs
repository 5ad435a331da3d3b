/*
 * Account-creation request for /registers/create-bcity-account. It sends the email, password,
 * password confirmation, secret question type and answer, copied from the constructor in that
 * order. Unlike the login requests, it is not marked UseDefaultKey, and its reply type is None.
 * The password and confirmation are not compared here, and the email is not validated.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/create-bcity-account")]
    public class RegisterEmailAccount : Networking.Api<None>
    {
        [Networking.PostParam("email")]
        protected string m_email;

        [Networking.PostParam("password")]
        protected string m_password;

        [Networking.PostParam("confirmPassword")]
        protected string m_confirm;

        [Networking.PostParam("secretQuestionType")]
        protected int m_questionType;

        [Networking.PostParam("secretQuestionAnswer")]
        protected string m_questionAnswer;

        public RegisterEmailAccount(string email, string password, string confirmPassword, int questionType, string questionAnwser)
        {
            m_email = email;
            m_password = password;
            m_confirm = confirmPassword;
            m_questionType = questionType;
            m_questionAnswer = questionAnwser;
        }
    }
}
