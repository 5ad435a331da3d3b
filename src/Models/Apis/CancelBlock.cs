/*
 * Lifts the block on one user: the ID from the constructor or the userId property is posted as
 * userId, and the reply is read as a FriendUserModel.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// ユーザーブロック解除処理
	/// </summary>
	[EntryPoint("/user-friends/block-cancel")]
	public class CancelBlock : Api<FriendUserModel>
	{
		//ブロック解除をしたいユーザーのID
        [PostParam("userId")]
		protected int m_userId;

        public int userId
        {
			get {
                return m_userId;
			}
			set {
                m_userId = value;
			}
        }

		public CancelBlock(int id)
		{
			m_userId = id;
		}
	}
}
