/*
 * Fetches event information for a posted event ID and type, and the store items of a posted
 * category group as a list of EventStoreModel.
 */
using System.Collections.Generic;
using President;
using President.Networking;
using UnityEngine;

namespace President.Models.Apis
{
	/// <summary>
	/// イベントデータを取得するためのAPI
	/// </summary>
	[EntryPoint("/event-information")]
	public class GetEventModel : Api<EventModel>
	{
		public GetEventModel()
		{
		}
		
		/// <summary>
		/// Public fields set directly; they stay zero and null unless assigned.
		/// </summary>
		[PostParam("eventId")]
		public int m_eventId;
		
		[PostParam("eventType")]
		public string m_eventType;
	}
	
	///<summary>
	/// イベントのガチャなどに使うストアアイテムを取得するAPI
	///</summary>
	[EntryPoint("/event-information/shop")]
	public class GetEventStoreItems : Api<List<EventStoreModel>>
	{
		public GetEventStoreItems()
		{
		}
		
		[PostParam("categoryGroupId")]
		public int m_categoryGroupId;
	}
}
