/*
 * Fetches, as a UserMinListModel, one page of the users a friend follows; offset and limit are
 * posted as set, and both are zero until assigned.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// フレンドからみてのフォロー中のフレンドユーザー取得
	/// </summary>
	[EntryPoint("/user-friends/f4f-list")]
	public class F4FUserList : Api<UserMinListModel>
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
