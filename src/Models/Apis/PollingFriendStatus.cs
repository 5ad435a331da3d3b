/*
 * Declares the parameterless friend-visit polling call, which returns a FriendSocialModel.
 */
using President.Networking;
using President.Models.Defs;

namespace President.Models.Apis {
    [EntryPoint("/user-friends/polling", "フレンドの訪問を認識するためのポーリング通信")]
    public class PollingFriendStatus : Api<FriendSocialModel> {

    }

}
