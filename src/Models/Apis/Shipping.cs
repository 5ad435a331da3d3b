using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// The requests of a shipping building: its shipments, and shipping, cancelling or speeding up
	/// one of them. A building is named by its hash, a shipment by its own.
	/// </summary>
	public static class Shipping
	{
		public abstract class ShippingApi<T> : Api<T>
		{
			[PostParam("buildingHash")]
			protected string m_buildingHash;

			protected ShippingApi(BuildingModel building)
			{
				m_buildingHash = building.hash;
			}
		}

		public abstract class ShipmentApi : ShippingApi<ShippingModel>
		{
			[PostParam("shippingHash")]
			protected string m_shippingHash;

			protected ShipmentApi(BuildingModel building, ShippingModel ship) : base(building)
			{
				m_shippingHash = ship.hash;
			}
		}

		/// <summary>
		/// A shipment request that pays gold.
		/// </summary>
		public abstract class PaidShipmentApi : ShipmentApi
		{
			[PostParam("gold")]
			protected int m_gold;

			protected PaidShipmentApi(BuildingModel building, ShippingModel ship, int gold) : base(building, ship)
			{
				m_gold = gold;
			}
		}

		/// <summary>
		/// The building's shipments.
		/// </summary>
		[EntryPoint("/shipping/list")]
		public class ShippingList : ShippingApi<List<ShippingModel>>
		{
			public ShippingList(BuildingModel building) : base(building)
			{
			}
		}

		/// <summary>
		/// Sends the shipment off with the items it asks for.
		/// </summary>
		[EntryPoint("/shipping/ship")]
		public class Ship : ShipmentApi
		{
			public Ship(BuildingModel building, ShippingModel ship) : base(building, ship)
			{
			}
		}

		/// <summary>
		/// Sends the shipment off, paying gold for what is missing.
		/// </summary>
		[EntryPoint("/shipping/ship-with-gold")]
		public class ShipWithGold : PaidShipmentApi
		{
			public ShipWithGold(BuildingModel building, ShippingModel ship, int gold) : base(building, ship, gold)
			{
			}
		}

		[EntryPoint("/shipping/cancel")]
		public class Cancel : ShipmentApi
		{
			public Cancel(BuildingModel building, ShippingModel ship) : base(building, ship)
			{
			}
		}

		/// <summary>
		/// Ends the wait for the shipment with gold.
		/// </summary>
		[EntryPoint("/shipping/boost-with-gold")]
		public class BoostWaitTime : PaidShipmentApi
		{
			public BoostWaitTime(BuildingModel building, ShippingModel ship, int gold) : base(building, ship, gold)
			{
			}
		}

		/// <summary>
		/// Shortens the wait for the shipment with tickets.
		/// </summary>
		[EntryPoint("/shipping/boost-with-ticket")]
		public class BoostWaitTimeWithTickets : ShipmentApi
		{
			[PostParam("items")]
			protected List<ItemModel> m_tickets;

			public BoostWaitTimeWithTickets(BuildingModel building, ShippingModel ship, List<ItemModel> tickets) : base(building, ship)
			{
				m_tickets = tickets;
			}
		}
	}
}
