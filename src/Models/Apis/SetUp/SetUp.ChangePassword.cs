/*
 * Request for /registers/change-pass-bcity that carries the current password, the new password and
 * its confirmation, all fixed at construction. The new password and its confirmation are not
 * compared here. ChangePasswordGoogle reuses these fields under its own entry point.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/change-pass-bcity")]
    public class ChangePassword : Networking.Api<None>
    {
        [Networking.PostParam("currentPassword")]
        protected string m_currentPassword;

        [Networking.PostParam("newPassword")]
        protected string m_newPassword;

        [Networking.PostParam("newPasswordConfirm")]
        protected string m_newPasswordConfirm;

        public ChangePassword(string current, string newPassword, string newConfirm)
        {
            m_currentPassword = current;
            m_newPassword = newPassword;
            m_newPasswordConfirm = newConfirm;
        }
    }
}
