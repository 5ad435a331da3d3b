/*
 * Holds one user entry; UserMinListModel.UpdateFollow copies its follow flags onto the matching
 * list entry.
 */
using UnityEngine;

namespace President.Models
{
    // モデル定義
    public class TargetUserMinListModel
    {
        [SerializableField("user")]
        protected UserRelationshipModel m_user;

        public UserRelationshipModel user
        {
            get
            {
                return m_user;
            }
        }
    }
}
