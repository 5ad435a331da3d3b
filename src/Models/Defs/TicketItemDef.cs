/*
 * Defines the ticket item kind, which adds a duration to the shared ItemDef data. The reader first
 * decodes the "value" key as a TimeSpan through ObjSerializer.DeserializeTimeSpan. It then reads
 * the inherited fields in the same order as the other item kinds. Value exposes that duration, and
 * type returns TICKET, which ItemDef.isTicket checks.
 */
using UnityEngine;
using System;


namespace President.Models.Defs
{
	[StaticSerializable]
	[SubClass (ItemDef.TYPE.TICKET)]
	public class TicketItemDef : ItemDef, IStaticSerializable
	{
		/// <summary>
		/// Read unconditionally as the first key, before any inherited field.
		/// </summary>
		[SerializableField ("value")]
		protected TimeSpan m_value;

		private static DicKey __m_value = new DicKey("value");
		private static DicKey __m_name = new DicKey("name");
		private static DicKey __m_saleCoin = new DicKey("saleCoin");
		private static DicKey __m_gold = new DicKey("gold");
		private static DicKey __m_canFillByGold = new DicKey("canFillByGold");
		private static DicKey __m_imageBill = new DicKey("fileName_bill");
		private static DicKey __m_imageZack = new DicKey("fileName_zack");
		private static DicKey __m_description = new DicKey("description");
		private static DicKey __m_developmentPointMultiplier = new DicKey("developmentPointMultiplier");
		private static DicKey __m_id = new DicKey("id");
		private static DicKey __m_compatibleVersion = new DicKey("v");

		/// <summary>
		/// Push/Pop pairs keep dic on the item node between keys. Name, saleCoin, gold, the two
		/// image keys, description and id are read with Push. CanFillByGold,
		/// developmentPointMultiplier and v are read only when TryPush finds them.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot node = dic.Push(__m_value);
			m_value = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), node);
			dic.Pop();

			node = dic.Push(__m_name);
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
			dic.Pop();

			node = dic.Push(__m_saleCoin);
			m_saleCoin = new XorInt(node.intValue, ctx);
			dic.Pop();

			node = dic.Push(__m_gold);
			m_gold = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), node);
			dic.Pop();

			// A missing canFillByGold leaves the field's default of true in place.
			if (dic.TryPush(__m_canFillByGold)) {
				m_canFillByGold = dic.boolValue;
				dic.Pop();
			}

			node = dic.Push(__m_imageBill);
			m_imageBill = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
			dic.Pop();

			node = dic.Push(__m_imageZack);
			m_imageZack = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
			dic.Pop();

			node = dic.Push(__m_description);
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
			dic.Pop();

			if (dic.TryPush(__m_developmentPointMultiplier)) {
				m_developmentPointMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), dic);
				dic.Pop();
			}

			node = dic.Push(__m_id);
			m_id = new XorInt(node.intValue, ctx);
			dic.Pop();

			if (dic.TryPush(__m_compatibleVersion)) {
				m_compatibleVersion = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
		}

		public override TYPE type {
			get {
				return TYPE.TICKET;
			}
		}

		public TimeSpan value {
			get {
				return m_value;
			}
		}
	}
}
