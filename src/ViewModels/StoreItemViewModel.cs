using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ショップの商品一つの ViewModel。値段、買えるか、買えない理由を見せる
	/// </summary>
	public class StoreItemViewModel : ViewModel
	{
		protected readonly UserModel m_user;
		protected readonly IStoreItem m_item;
		protected readonly Features m_features;
		string m_lockCondition;

		public event Command OnSelect = () => { };

		/// <summary>
		/// The view model that fits the kind of item: building, land or other.
		/// </summary>
		public static StoreItemViewModel Create(UserModel user, IStoreItem item, Features features)
		{
			var building = item as IBuildingStoreItem;
			if (building != null) return new BuildingStoreItemViewModel(user, building, features);

			var land = item as StoreLandDef;
			if (land != null) return new LandStoreItemViewModel(user, land, features);

			return new StoreItemViewModel(user, item, features);
		}

		public StoreItemViewModel(UserModel user, IStoreItem item, Features features)
		{
			m_user = user;
			m_item = item;
			m_features = features;
		}

		public IStoreItem item { get { return m_item; } }
		public string name { get { return m_item.name; } }
		public SpriteRepresentation icon { get { return m_item.icon; } }

		public PriceModel price { get { return m_item.GetPrice(m_user); } }

		public bool isGoldCost { get { return (int)price.gold > 0; } }

		/// <summary>
		/// The amount shown on the price tag, in gold, coin or battle points.
		/// </summary>
		public int cost
		{
			get
			{
				var p = price;
				if ((int)p.gold > 0) return (int)p.gold;
				if ((int)p.coin > 0) return (int)p.coin;
				return (int)p.point;
			}
		}

		public PayableResult payableResult { get { return m_user.IsPayable(price); } }

		public bool isInBuyingPeriod
		{
			get
			{
				var now = TimeProvider.time;
				return m_item.startAt <= now && (m_item.endAt == default(System.DateTime) || now < m_item.endAt);
			}
		}

		public bool insufficientLevel
		{
			get { return m_item.requiredLevel != null && m_user.effectiveLevel.value < m_item.requiredLevel.value; }
		}

		public virtual bool insufficientVipLevel
		{
			get { return m_item.requiredVipLevel != null && m_user.vipLevel.value < m_item.requiredVipLevel.value; }
		}

		public virtual bool locked
		{
			get { return m_lockCondition != null || insufficientLevel || insufficientVipLevel; }
		}

		/// <summary>
		/// Why the item is locked, as shown on it.
		/// </summary>
		public virtual string unlockCondition
		{
			get
			{
				if (m_lockCondition != null) return m_lockCondition;
				if (insufficientLevel) return m_item.requiredLevel.GetPeople() + GameString.GetString(Message.Common_msg.PEOPLE);
				return string.Empty;
			}
		}

		/// <summary>
		/// The player already has as many as the level allows.
		/// </summary>
		public virtual bool IsLimitedByBuyableCountAndLevel { get { return false; } }

		public bool isBuyable
		{
			get { return isInBuyingPeriod && !locked && !IsLimitedByBuyableCountAndLevel && payableResult; }
		}

		/// <summary>
		/// Not a building; its name sits further left on the tab.
		/// </summary>
		public bool isOther { get { return !(m_item is IBuildingStoreItem); } }

		/// <summary>
		/// Locks the item with the condition that unlocks it.
		/// </summary>
		public void Lock(string unlockCondition)
		{
			m_lockCondition = unlockCondition;
			SetDirty();
		}

		void OnClick()
		{
			OnSelect();
		}
	}
}
