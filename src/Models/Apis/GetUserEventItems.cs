/*
 * Fetches the user's event items with no request parameters; the reply's eventItems array becomes
 * a read-only list of ItemModel.
 */
using System.Collections.Generic;
using President;
using President.Networking;


namespace President.Models.Apis
{
	/// <summary>
	/// イベントアイテム取得
	/// </summary>
	[EntryPoint("/users/event-items")]
	public class GetUserEventItems : Api<EventItemResponseModel>
	{
	}
	
	/// <summary>
	/// イベントアイテムモデル
	/// </summary>
	public class EventItemResponseModel
	{
		/// <summary>
		/// itemdef.csvのイベントアイテムのid
		/// </summary>
		[SerializableField("eventItems")]
		protected List<ItemModel> m_eventItems;

		public List<ItemModel> eventItems { 
			get { return m_eventItems; }
		}
		
	}
}
