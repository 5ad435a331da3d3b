/*
 * Friend-related requests. Follow posts a target user ID; GetFollowStatus posts a visitor ID held
 * in an XorInt; FollowUserList and FollowerUserList page through who the caller follows and who
 * follows the caller; FriendUserList takes no parameters. None declares a constructor, so every
 * parameter stays zero until set through its property.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// フォロー処理
	/// </summary>
	[EntryPoint("/user-friends/follow")]
	public class Follow : Api<FriendUserModel>
	{
		//フォローしたいユーザーのID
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
	}

	/// <summary>
	/// ユーザーのフォローステータスを返す
	/// </summary>
	[EntryPoint("/user-friends/follow-status")]
	public class GetFollowStatus : Api<CheckFollowModel>
	{
		/// <summary>
		/// 訪問者のユーザーID
		/// </summary>
		[PostParam("visitorUserId")]
		protected XorInt m_visitorId;
		
		public int visitorId
		{
			// Converts between int and XorInt in both directions, so callers only ever handle
			// plain ints.
			get { return m_visitorId; }
			set { m_visitorId = value;}
		}
	}

	/// <summary>
	/// 自分のフォローユーザー一覧
	/// </summary>
	[EntryPoint("/user-friends/follow-list")]
	public class FollowUserList : Api<UserMinListModel>
	{
		//取得開始オフセット
		[PostParam("offset")]
		protected int m_offset;

		//取得limit
		[PostParam("limit")]
		protected int m_limit;

		public int offset
		{
			get {
				return m_offset;
			}
			set {
				m_offset = value;
			}
		}

		public int limit
		{
			get {
				return m_limit;
			}
			set {
				m_limit = value;
			}
		}
	}

	/// <summary>
	/// 自分のフォロワー一覧
	/// </summary>
	[EntryPoint("/user-friends/follower-list")]
	public class FollowerUserList : Api<UserMinListModel>
	{
		//取得開始オフセット
		[PostParam("offset")]
		protected int m_offset;

		//取得limit
		[PostParam("limit")]
		protected int m_limit;

		public int offset
		{
			get {
				return m_offset;
			}
			set {
				m_offset = value;
			}
		}

		public int limit
		{
			get {
				return m_limit;
			}
			set {
				m_limit = value;
			}
		}
	}

	/// <summary>
	/// フレンド一覧
	/// </summary>
	[EntryPoint("/user-friends/index")]
	public class FriendUserList : Api<FriendUserModel>
	{
	}
}
