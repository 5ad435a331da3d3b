/*
 * Fetches one page of the caller's blocked users as a UserMinListModel; offset and limit are
 * posted unchanged, and with no constructor both stay zero until their properties are set.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// 自分のブロックユーザー一覧取得
	/// </summary>
	[EntryPoint("/user-friends/block-list")]
	public class BlockUserList : Api<UserMinListModel>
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
}
