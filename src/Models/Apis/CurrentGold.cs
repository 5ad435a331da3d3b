/*
 * Declares a parameterless API call whose response is one XorInt value.
 */
using President.Networking;

namespace President.Models.Apis {
    [EntryPoint("/users/gold-num", "現在の所持goldを取得")]
    public class CurrentGold : Api<XorInt> {
    }

}
