/*
 * Declares the friend release call. userId is set through its property and sent as a post
 * parameter.
 */
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis {
    [EntryPoint("/user-friends/release")]
    public class Release : Api<FriendUserModel> {

        [PostParam("userId")]
        protected int m_userId;
        public int userId { get { return m_userId; } set { this.m_userId = value; } }

    }

}
