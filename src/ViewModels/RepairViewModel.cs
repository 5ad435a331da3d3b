/*
 * Prepares the repair dialog for a broken building: the price the building reports, the items that
 * price asks for, and whether the user can pay. Repair and info requests are raised as events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 壊れたビルの修理 ViewModel。修理に要る物と手持ちを見せる
	/// </summary>
	public class RepairViewModel : BasicViewModel
	{
		readonly BuildingModel m_building;
		readonly UserModel m_user;

		public event Command OnClickRepair = () => { };
		public event Command OnClose = () => { };

		/// <summary>
		/// ビルの情報を見る
		/// </summary>
		public event Action<BuildingDef, BuildingModel> OnClickBuildingInfo = (_, __) => { };

		public RepairViewModel(BuildingModel building, UserModel user)
		{
			m_building = building;
			m_user = user;
		}

		public string name { get { return m_building.def.name; } }
		public SpriteRepresentation image { get { return m_building.def.icon; } }

		/// <summary>
		/// Asks the building for a fresh price on every read, so coin, gold, items and isPayable
		/// each recompute it.
		/// </summary>
		PriceModel price { get { return m_building.RepairPrice(); } }

		/// <summary>
		/// Narrowed to int for display.
		/// </summary>
		public int coin { get { return (int)price.coin; } }
		public int gold { get { return (int)price.gold; } }

		/// <summary>
		/// Each item the repair needs.
		/// </summary>
		public IEnumerable<ItemModelViewModel> items
		{
			// A price with no item list yields an empty sequence.
			get { return (price.items ?? new List<ItemModel>()).Select(i => new ItemModelViewModel(i)); }
		}

		public bool isPayable { get { return m_user.IsPayable(price); } }

		void OnRepair()
		{
			OnClickRepair();
		}

		void OnInfo()
		{
			OnClickBuildingInfo(m_building.def, m_building);
		}
	}
}
