using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The orders a shipping building has. The server keeps them: each step is asked of it, and
	/// the order it sends back takes the place of the old one. Shipping an order pays its items and
	/// gives its rewards.
	/// </summary>
	public class Shippings : IEnumerable<ShippingModel>
	{
		readonly BuildingModel m_building;
		readonly List<ShippingModel> m_shippings = new List<ShippingModel>();

		/// <summary>
		/// Told whenever the orders change.
		/// </summary>
		public event Action OnUpdate = delegate { };

		public Shippings(BuildingModel building)
		{
			m_building = building;
		}

		/// <summary>
		/// Asks the server for the orders of the building.
		/// </summary>
		public void RequestShippingList(Action onComplete)
		{
			HttpManager.Instance.GetShippingList(m_building, list =>
			{
				m_shippings.Clear();
				if (list != null)
				{
					m_shippings.AddRange(list);
				}
				OnUpdate();
				if (onComplete != null) onComplete();
			});
		}

		/// <summary>
		/// Ships the order with the user's items.
		/// </summary>
		public void Ship(UserModel user, ShippingModel shipping, Action<ShippingModel> onComplete)
		{
			HttpManager.Instance.Ship(m_building, shipping, next =>
			{
				user.Pay(shipping.price);
				user.GetRewards(shipping.rewards);
				Replace(shipping, next, onComplete);
			});
		}

		/// <summary>
		/// Ships the order, paying the missing items with gold.
		/// </summary>
		public void ShipWithGold(UserModel user, ShippingModel shipping, int gold, Action<ShippingModel> onComplete)
		{
			HttpManager.Instance.ShipWithGold(m_building, shipping, gold, next =>
			{
				// The answer's currentGold brings the gold left: only the items the user holds are paid here.
				var paid = user.GetFinalPrice(shipping.price);
				paid.gold = 0;
				user.Pay(paid);
				user.GetRewards(shipping.rewards);
				Replace(shipping, next, onComplete);
			});
		}

		public void Cancel(ShippingModel shipping, Action<ShippingModel> onComplete)
		{
			HttpManager.Instance.ShipCancel(m_building, shipping, next => Replace(shipping, next, onComplete));
		}

		/// <summary>
		/// Ends the wait for the next order with gold.
		/// </summary>
		public void BoostWaitTime(UserModel user, ShippingModel shipping, PriceModel price, Action<ShippingModel> onComplete)
		{
			// The answer's currentGold brings the gold left after the boost.
			HttpManager.Instance.BoostShipWaitTime(m_building, shipping, (int)price.gold, next =>
			{
				Replace(shipping, next, onComplete);
			});
		}

		/// <summary>
		/// Ends the wait for the next order with tickets.
		/// </summary>
		public void BoostWaitTimeTickets(UserModel user, ShippingModel shipping, PriceModel price, Action<ShippingModel> onComplete)
		{
			HttpManager.Instance.BoostShipWaitTimeWithTicket(m_building, shipping, price.items, next =>
			{
				user.Pay(price);
				Replace(shipping, next, onComplete);
			});
		}

		void Replace(ShippingModel old, ShippingModel next, Action<ShippingModel> onComplete)
		{
			var index = m_shippings.IndexOf(old);
			if (next != null)
			{
				if (index >= 0)
				{
					m_shippings[index] = next;
				}
				else
				{
					m_shippings.Add(next);
				}
			}
			OnUpdate();
			if (onComplete != null) onComplete(next);
		}

		public IEnumerator<ShippingModel> GetEnumerator()
		{
			return m_shippings.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
