/*
 * Defines a base store entry with a name, price and icon, and a building entry that also keeps a
 * reference to its building definition.
 */
using System;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// 値段データの保存用に継承すると良い抽象クラス
	/// </summary>
	public abstract class StoreItem : IStoreItem
	{
		/// <summary>
		/// The other IStoreItem members are fixed: no required level or VIP level, priority 0, a
		/// sale window from DateTime.MinValue to MaxValue, and a GetPrice that ignores the user and
		/// returns null.
		/// </summary>
		public StoreItem( string name , PriceModel price , SpriteRepresentation icon )
		{
			this.name = name;
			this.price = price;
			this.icon = icon;
		}

		public Defs.LevelDef requiredLevel { get { return null; } }
		public Defs.VipLevelDef requiredVipLevel { get { return null; } }
		public int priority { get { return 0; } }

		public string name { get; set; }
		public PriceModel price { get; set; }
		public SpriteRepresentation icon { get; set; }
		public DateTime startAt { get { return DateTime.MinValue; } }
		public DateTime endAt { get { return DateTime.MaxValue; } }

		public PriceModel GetPrice( UserModel user ) { return null; }
	}


	public class BuildingStoreItem : StoreItem , IStoreItem, IBuildingStoreItem
	{
		private Def<Defs.BuildingDef>.Ref m_building;

		/// <summary>
		/// Takes the name and icon from the building definition and stores its Reference, which the
		/// building property resolves through Value on each read.
		/// </summary>
		public BuildingStoreItem( Defs.BuildingDef building , PriceModel price )
		: base( building.name , price , building.icon )
		{
			m_building = building.Reference;
		}

		public Defs.BuildingDef building { get { return m_building.Value; } }
	}
}
