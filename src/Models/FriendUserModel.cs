/*
 * Holds the follow and follower lists along with their total counts. Load and LoadVisitors are
 * static pass-throughs to HttpManager.I that hand the reply to the callback. AddLoadFollows and
 * AddLoadFollowers fetch 10 more users starting at the current list length, append them in place,
 * and then call Emit so OnEvent subscribers can react.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    // モデル定義
    public class FriendUserModel
    {
        [SerializableField("follows")]
        private List<UserRelationshipModel> m_follows;

        public List<UserRelationshipModel> follows
        {
            get
            {
                return m_follows;
            }
        }

        [SerializableField("followers")]
        private List<UserRelationshipModel> m_followers;

        public List<UserRelationshipModel> followers
        {
            get
            {
                return m_followers;
            }
        }

        [SerializableField("followCount")]
        private XorInt m_followCount;

        public int followCount
        {
            get
            {
                return m_followCount;
            }
        }

        [SerializableField("followerCount")]
        private XorInt m_followerCount;

        public int followerCount
        {
            get
            {
                return m_followerCount;
            }
        }

        public static YieldInstruction Load(Action<FriendUserModel> callback)
        {
            return HttpManager.I.FriendUserList(callback);
        }

        public static YieldInstruction LoadVisitors(List<int> userIds, Action<UserMinListModel> callback)
        {
            return HttpManager.I.GetUserInfo(userIds, callback);
        }

        public YieldInstruction AddLoadFollows()
        {
            // With 20 follows already held, this asks for 10 users starting at offset 20.
            // m_follows must not be null, because its Count is read before the request is made.
            return HttpManager.I.FollowUserList(m_follows.Count, 10, (m) =>
            {
                m_follows.AddRange(m.users);
                Emit();
            });
        }

        public YieldInstruction AddLoadFollowers()
        {
            return HttpManager.I.FollowerUserList(m_followers.Count, 10, (m) =>
            {
                m_followers.AddRange(m.users);
                Emit();
            });
        }

        /// <summary>
        /// The empty default delegate lets Emit invoke OnEvent without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action OnEvent = delegate { };

        public void Emit()
        {
            OnEvent();
        }
    }
}
