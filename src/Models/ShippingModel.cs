/*
 * Holds one shipping request read from named serialized fields: the requesting mob, a translated
 * description, the delivery items, rewards, start time and a daily flag, all exposed read-only.
 * The price is computed from the items each time it is read and is not stored.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
	public class ShippingModel : ModelBase, IHasPrice
	{
		[SerializableField("mobId")]
		protected Def<Models.Defs.MobDef>.Ref m_mob;

		[SerializableField("description")]
		protected TranslateModel m_description;

		[SerializableField("items")]
		protected List<Models.Defs.DeliveryItemModel> m_items;

		[SerializableField("rewards")]
		protected List<Reward> m_rewards;

		[SerializableField("startedAt")]
		protected DateTime m_startedAt;

		[SerializableField("isDaily")]
		[TemporaryOptional]
		protected bool m_isDaily = false;

		public Models.Defs.MobDef mob
		{
			get { return m_mob.Value; }
		}

		public string description
		{
			// The TranslateModel is returned through its own conversion to string.
			get { return m_description; }
		}

		public List<Models.Defs.DeliveryItemModel> items
		{
			get { return m_items; }
		}

		public List<Reward> rewards
		{
			get { return m_rewards; }
		}

		public DateTime startedAt
		{
			get { return m_startedAt; }
		}

		public bool isDaily
		{
			get { return m_isDaily; }
		}

		public PriceModel price
		{
			get
			{
				// Starts from an empty PriceModel and reassigns the result of Add for each item,
				// so an empty item list gives an empty price; a null list throws when the foreach
				// enumerates it.
				PriceModel price = new PriceModel();

				foreach(var item in items)
				{
					price = price.Add(item.price);
				}

				return price;
			}
		}
	}
}
