/*
 * Same coin purchase as BuyCoin, sent to the multi-area endpoint: the coin ID and current gold are
 * posted as id and nowGold, and no response body is read.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// コインを買う(マルチ対戦用)
	/// </summary>
	[EntryPoint("/user-multi-areas/coin")]
	public class BuyCoinAtMulti : Api<None>
	{
		//コインのID
		[PostParam("id")]
		protected int m_coinId;

		//現在のゴールド数
		[PostParam("nowGold")]
		protected int m_nowGold;

		public BuyCoinAtMulti(int id, int nowGold)
		{
			m_coinId = id;
			m_nowGold = nowGold;
		}
	}
}
