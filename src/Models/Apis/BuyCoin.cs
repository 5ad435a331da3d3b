/*
 * Buys coins with gold: the constructor's coin ID and the caller's current gold are posted as id
 * and nowGold, and no response body is read.
 */
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// コインを買う
	/// </summary>
	[EntryPoint("/gold/coin")]
	public class BuyCoin : Api<None>
	{
		//コインのID
		[PostParam("id")]
		protected int m_coinId;

		//現在のゴールド数
		[PostParam("nowGold")]
		protected int m_nowGold;

		public BuyCoin(int id, int nowGold)
		{
			m_coinId = id;
			m_nowGold = nowGold;
		}
	}
}
