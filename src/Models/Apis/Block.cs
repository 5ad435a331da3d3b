/*
 * Blocks one user: the ID given to the constructor or the userId property is posted as userId, and
 * the reply is read as a FriendUserModel.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// ユーザーブロック処理
	/// </summary>
	[EntryPoint("/user-friends/block")]
	public class Block : Api<FriendUserModel>
	{
		//ブロックしたいユーザーのID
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
	
		public Block(int id)
		{
			m_userId = id;
		}
    }
}
