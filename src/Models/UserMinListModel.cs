/*
 * A list of user entries, plus static helpers that request lists through HttpManager.I and pass
 * the reply to a callback. UpdateFollow patches one entry's follow flags in place, and Emit raises
 * OnEvent for listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace President.Models
{
    // モデル定義
    public class UserMinListModel
    {
        [SerializableField("users")]
        protected List<UserRelationshipModel> m_users;

        public List<UserRelationshipModel> users
        {
            get
            {
                return m_users;
            }
        }

        public static YieldInstruction SearchRecomend(int flg, Action<UserMinListModel> callback)
        {
            return HttpManager.I.RecomendUserList(flg, callback);
        }

        public static YieldInstruction SearchAttackTarget(int flg, Action<UserMinListModel> callback)
        {
            return HttpManager.I.AttackTargetUserList(flg, callback);
        }

        public static YieldInstruction SearchFromCode(string code, Action<Error, UserMinListModel> callback)
        {
            return HttpManager.I.SearchUserListFromCode(code, callback);
        }

        public void UpdateFollow(TargetUserMinListModel model)
        {
            var u = model.user;
            // Finds the first entry with the same id and stops there; if none matches, nothing
            // changes. The entry's UpdateFollow raises that entry's own event, not this list's
            // OnEvent.
            for (int i = 0; i < m_users.Count; i++)
            {
                if (m_users[i].id == u.id)
                {
                    m_users[i].UpdateFollow(u.follow, u.follower);
                    break;
                }
            }
        }

        /// <summary>
        /// The empty default delegate lets Emit run when nobody has subscribed.
        /// </summary>
        public event System.Action OnEvent = delegate { };

        public void Emit()
        {
            OnEvent();
        }
    }
}
