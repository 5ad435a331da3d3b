/*
 * Requests the ids of bet PvP multi areas; the building that triggered the bet is wrapped in a
 * reference only when one is given.
 */
using System;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// 賭けPvPの情報一覧を取得する
	/// </summary>
	[EntryPoint("/user-multi-areas/bet-list")]
	public class ListBetMulti : Api<ListBetMulti.Response>
	{
		public ListBetMulti(BuildingModel building)
		{
			if (building != null)
			{
				m_building = new CollectionManager<BuildingModel>.Ref(building);
			}
		}

		/// <summary>
		/// Stays null when the constructor receives a null building.
		/// </summary>
		[PostParam("building", "賭けPvPを発動した建物")]
		protected CollectionManager<BuildingModel>.Ref m_building;

		public class Response
		{
			[SerializableField("multiAreaIds")]
			public List<Int32> ids;
		}
	}
}
