/*
 * Box gacha requests: list the gachas with their parameters, reset one gacha by ID, and draw from
 * one. A draw posts the gacha ID, the chosen set IDs, the caller's current gold and the gold the
 * draw costs, and reads a GachaDrawModel.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// ガチャの種類とパラメーターを取得するAPIです。
	/// </summary>
	[EntryPoint("/box-gacha/list")]
	public class GachaList : Api<GachaListModel>
	{
		public GachaList()
		{
		}
    }
	
	/// <summary>
	/// Boxガチャリセット
	/// </summary>
	[EntryPoint("/box-gacha/reset")]
	public class GachaReset : Api<None>
	{
		public int gachaId {
			get {
				return m_gachaId;
			}
			set {
				m_gachaId = value;
			}
		}
		
		/// <summary>
		/// The public field and the gachaId property write the same posted value.
		/// </summary>
		[PostParam("gachaId")]
		public int m_gachaId;
	}
	
	/// <summary>
	/// Boxガチャ実行
	/// </summary>
	[EntryPoint("/box-gacha/exe")]
	public class GachaDraw : Api<GachaDrawModel>
	{
		[PostParam("id")]
		public int m_gachaId;
		
		/// <summary>
		/// Null unless setIds is assigned; posted as given.
		/// </summary>
		[PostParam("setId")]
		public List<int> m_setIds;
		
		[PostParam("nowGold")]
		public int m_nowGold;
		
		[PostParam("needGold")]
		public int m_needGold;
		
		public int gachaId
		{
			get {
				return m_gachaId;
			}
			set {
				m_gachaId = value;
			}
		}

		public List<int> setIds
		{
			get {
				return m_setIds;
			}
			set {
				m_setIds = value;
			}
		}
	
		public int nowGold
		{
			get {
				return m_nowGold;
			}
			set {
				m_nowGold = value;
			}
		}
	
		public int needGold
		{
			get {
				return m_needGold;
			}
			set {
				m_needGold = value;
			}
		}
    }
}
