/*
 * Exposes one event store entry to the view. The announcement and title images come from the event
 * store model. The lock state and unlock text come from the model's first store item, which is
 * captured once at construction.
 */
using President.Models;
using System.Linq;

namespace Assets.President.ViewModels
{
	public class EventStoreItemViewModel : global::President.ViewModels.BuildingStoreItemViewModel
	{
		EventStoreModel m_model;
		EventStoreItemModel m_eventItem;

		public global::President.ViewModels.Command OnSelectEventAnnouncement;

		//セール品のオブジェクトを保存する
		public EventStoreItemViewModel(UserModel user, EventStoreModel model, IBuildingStoreItem item, Features features) : base(user, item, features)
		{
			m_model = model;
			// First throws when storeItems is empty, so the model must carry at least one item.
			m_eventItem = model.storeItems.First (); //常に01を返すようにしているので先頭を取得する.
		}

		public global::President.SpriteRepresentation announcementImage
		{
			get { return m_model.announcementImage; }
		}

		public global::President.SpriteRepresentation titleImage
		{
			get { return m_model.titleImage; }
		}

		public override bool locked
		{
			get { return m_eventItem.quantity == 0; }
		}

		public override string unlockCondition
		{
			get { return m_eventItem.openConditionText; }
		}
	}
}
