/*
 * Holds only a close command that defaults to a no-op.
 */
using President.Models;

namespace President.ViewModels
{
    public class SocialViewModel : ViewModel
    {
        public Command OnClose = () => { };

        public SocialViewModel(UserModel user)
        {
        }
    }
}
