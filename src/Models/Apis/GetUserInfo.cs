/*
 * Fetches summary data for several users at once, posting their IDs as userIds and reading a
 * UserMinListModel.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// ユーザー情報複数取得
	/// </summary>
	[EntryPoint("/user-friends/status-list")]
	public class GetUserInfo : Api<UserMinListModel>
	{
		[PostParam("userIds")]
		List<int> m_userIds = new List<int>();

		public GetUserInfo(List<int> userIds)
		{
			m_userIds = userIds;
		}
	}
}
