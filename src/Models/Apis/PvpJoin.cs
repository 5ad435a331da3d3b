/*
 * Connects to a channel. JoinMulti joins a multiplayer area and reads no response body. JoinSocial
 * joins a user's social channel and returns the list of visitors.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Networking;
using President.Models.Defs;
using President;

namespace President.Models.Apis
{
	#region PVP
	/// <summary>
	/// 対戦にチャネルをつなげる
	/// </summary>
	[EntryPoint("/multi-plays/join", "自分のソーシャルチャネルにつなぐ")]
	public class JoinMulti : Api<None>
	{
		[SerializableField("multiAreaId")]
		protected int m_multiAreaId;
		
		public JoinMulti(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
	#endregion
	
	#region ソーシャルAPI
	/// <summary>
	/// ソーシャルにチャネルをつなげる
	/// </summary>
	[EntryPoint("/social-plays/join", "自分のソーシャルチャネルにつなぐ")]
	public class JoinSocial : Api<List<VisitorModel>>
	{
		/// <summary>
		/// NPCを強制的に出すかどうか
		/// </summary>
		[PostParam("forceNpc")]
		protected bool m_forceNpc;
		
		/// <summary>
		/// 飛ぶユーザーID
		/// </summary>
		[PostParam("userId", "飛ぶ先のユーザーID, 相手がくる場合は自分のID")]
		protected int m_userId;
		
		/// <summary>
		/// userId is the destination user, or the caller's own ID when someone else is coming over;
		/// forceNpc defaults to false.
		/// </summary>
		public JoinSocial(int userId, bool forceNpc = false)
		{
			m_userId = userId;
			m_forceNpc = forceNpc;
		}
	}
	#endregion
}
