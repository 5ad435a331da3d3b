/*
 * Uses the same three password fields as ChangePassword, filled through the base constructor, but
 * has its own EntryPoint attribute naming /registers/change-pass-google.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/registers/change-pass-google")]
    public class ChangePasswordGoogle : ChangePassword
    {
        public ChangePasswordGoogle(string current, string newPassword, string newConfirm)
            : base(current, newPassword, newConfirm)
        {
        }
    }
}
