/*
 * Obsolete request that gives an item to another user, posting the target user ID and the item ID
 * and reading the resulting UserRelationshipModel.
 */
using System;
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// プレゼント処理
	/// </summary>
	[EntryPoint("/user-friends/send-item")]
	[Obsolete]
	public class PresentItem : Api<UserRelationshipModel>
	{
        //プレゼントしようとしているユーザーのID
        [PostParam("userId")]
		protected int m_targetUserId;

		//アイテムID
		[PostParam("itemId")]
		protected int m_itemId;

        /// <summary>
        /// Both parameters are set only through properties, as the class has no constructor.
        /// </summary>
        public int targetUserId
        {
            get
            {
                return m_targetUserId;
            }
            set
            {
                m_targetUserId = value;
            }
        }
        
        public int itemId
        {
			get {
    	    	return m_itemId;
			}
			set {
				m_itemId = value;
			}
		}
	}
}
