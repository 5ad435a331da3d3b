using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ショップのビル一つの ViewModel。買える数の上限と、値引きされた分を見せる
	/// </summary>
	public class BuildingStoreItemViewModel : StoreItemViewModel
	{
		readonly IBuildingStoreItem m_building;

		public BuildingStoreItemViewModel(UserModel user, IBuildingStoreItem item, Features features) : base(user, item, features)
		{
			m_building = item;
		}

		public BuildingDef building { get { return m_building.building; } }

		public override bool IsLimitedByBuyableCountAndLevel
		{
			get
			{
				var session = Session.current;
				return m_user.HasBuyableLimit(building, session, m_user.effectiveLevel)
					&& m_user.GetBuyableNum(building, session, m_user.effectiveLevel) <= 0;
			}
		}

		PriceModel rawPrice
		{
			get {
				var store = m_building as StoreBuildingDef;
				return store != null ? store.GetRawPrice() : price;
			}
		}

		/// <summary>
		/// How much less coin than the catalogue price the player pays.
		/// </summary>
		public int lessConsumeAmount1 { get { return (int)rawPrice.coin - (int)price.coin; } }

		/// <summary>
		/// How much less gold.
		/// </summary>
		public int lessConsumeAmount2 { get { return (int)rawPrice.gold - (int)price.gold; } }

		/// <summary>
		/// How many fewer battle points.
		/// </summary>
		public int lessConsumeAmount3 { get { return (int)rawPrice.point - (int)price.point; } }

		/// <summary>
		/// How many fewer items.
		/// </summary>
		public int lessConsumeAmount4
		{
			get { return rawPrice.items.Sum(i => i.count) - price.items.Sum(i => i.count); }
		}
	}
}
