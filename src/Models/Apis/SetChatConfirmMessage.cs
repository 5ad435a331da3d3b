/*
 * Request for /users/confirm-message that takes no parameters and whose reply is read as
 * BirthModel.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/users/confirm-message")]
    public class SetChatConfirmMessage : Api<BirthModel>
    {
        public SetChatConfirmMessage()
        {

        }
    }
}
