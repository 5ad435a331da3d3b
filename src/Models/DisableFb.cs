/*
 * Holds four optional flags read from login, invite, friendsRank and share. It has no logic of its
 * own.
 */
using President.Networking;

namespace President.Models
{
    public class DisableFb
    {
        [SerializableField("login"),Optional]
        public bool login;

        [Optional, SerializableField("invite")]
        public bool invite;

        [Optional, SerializableField("friendsRank")]
        public bool friendsRank;

        [Optional, SerializableField("share")]
        public bool share;
    }
}
