/*
 * View model for the user comment panel. It adds no members, and the close and back events that
 * InputUserCommentState uses come from BasicViewModel.
 */
using Message;
using President.ViewModels;

namespace President
{
	namespace App
	{
        namespace MainStates
        {
            namespace SetUpStates
            {
                public class InputUserCommentViewModel : BasicViewModel
                {
                    public InputUserCommentViewModel()
                    {
                    }
                }
            }
		}
	}
}
