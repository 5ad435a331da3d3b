/*
 * Request object for the /user-friends/search entry point. Its only input is a code string, held
 * in a read-write property, and the reply type is UserMinListModel.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/user-friends/search")]
    public class SearchUserList : Api<UserMinListModel>
    {
        [PostParam("code")]
        protected string m_code;

        public string code
        {
            get
            {
                return m_code;
            }
            set
            {
                m_code = value;
            }
        }
    }
}
