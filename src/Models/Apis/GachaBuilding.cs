/*
 * Draws a building from a gacha, posting a Unix timestamp as datetime (zero unless set) and
 * reading the reply as a BuildingDef.
 */
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 建物IDを返すガチャ
	/// </summary>
	[EntryPoint("/gacha/drow-building")]
	public class GachaBuilding : Api<BuildingDef>
	{
		//ユニックスタイム
		[PostParam("datetime")]
		protected int m_datetime;

		public int datetime
		{
			get {
                return m_datetime;
			}
			set {
                m_datetime = value;
			}
		}
    }
}
