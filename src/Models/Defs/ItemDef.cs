/*
 * Base definition shared by every item kind. The SuperClass attribute ties the serialized "type"
 * string to TYPE. Each subclass reports its kind by overriding type, which the is-checks, usable
 * and getFromType compare against. Public properties cast the stored fields to plain values, and
 * icon chooses and caches one of two image names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	// アイテムテーブル
	[SuperClass (typeof(ItemDef.TYPE), "type", SuperClassAttribute.Type.STRING)]
	public class ItemDef : Def<ItemDef>, IHasPrice {
		public enum TYPE
		{
			DEFAULT = 0,  // マテリアル
			CAPSULE = 1,  // カプセル
			SPECIALIST = 2,
			TICKET = 3,
			EVENT = 4,
		}

		[SerializableField ("name")]
		protected TranslateModel m_name;
		[SerializableField ("saleCoin")]
		protected XorInt m_saleCoin;
		[SerializableField ("gold")]
		protected XorFloat m_gold;

		/// <summary>
		/// Stays true when the data omits this key.
		/// </summary>
		[Optional]
		[SerializableField ("canFillByGold")]
		protected bool m_canFillByGold = true;

		[SerializableField ("fileName_bill")]
		protected TranslateModel m_imageBill;
		[SerializableField ("fileName_zack")]
		protected TranslateModel m_imageZack;

		protected SpriteRepresentation m_sprite;
		[SerializableField ("description")]
		protected TranslateModel m_description;

		[TemporaryOptional]
		[SerializableField ("developmentPointMultiplier", "このアイテムを1個回収するたびに得られるDP")]
		protected XorFloat m_developmentPointMultiplier;

		public string name { get { return (string)m_name; } }
		public int saleCoin{ get{ return (int)m_saleCoin; } }
		public float gold{ get{ return (float)m_gold; } }

		public bool canFillByGold {
			get { return m_canFillByGold; }
		}

		/// <summary>
		/// Gold is truncated, not rounded: a gold of 12.9 builds PriceModel(0, 12, 0).
		/// </summary>
		public PriceModel price {
			get { return new PriceModel(0, (int)(float)m_gold, 0); }
		}

		/// <summary>
		/// The first call chooses the sprite and caches it in m_sprite, so later calls return the
		/// same one even if the session changes. The fileName_zack image is chosen only when a user
		/// exists, IsZachCompany holds and that name is not empty.
		/// </summary>
		public SpriteRepresentation icon {
			get {
				if(Session.userNotNull() && CompanyDefExtensions.IsZachCompany(Session.current.user) && !string.IsNullOrEmpty((string)m_imageZack))
				{
					return m_sprite = m_sprite ?? SpriteRepresentation.Item((string)m_imageZack);
				}
				return m_sprite = m_sprite ?? SpriteRepresentation.Item((string)m_imageBill);
			}
		}

		public string description{ get{ return (string)m_description; } }

		public virtual TYPE type {
			get { return TYPE.DEFAULT; }
		}

		public bool isDefault {
			get {
				return type == TYPE.DEFAULT;
			}
		}

		public bool isCapsule {
			get {
				return type == TYPE.CAPSULE;
			}
		}
		public bool isTicket {
			get {
				return type == TYPE.TICKET;
			}
		}
		public bool isAttacker {
			get {
				return type == TYPE.SPECIALIST;
			}
		}
		/// <summary>
		/// True only for capsules, and only while the session is in friend view.
		/// </summary>
		public bool usable {
			get {
				return Session.current.isFriendView && type == TYPE.CAPSULE;
			}
		}

		public float developmentPointMultiplier {
			get { return (float)m_developmentPointMultiplier; }
		}
		public static List<ItemDef> getFromType(TYPE itemType) {
			return GetAll().Where(x => x.type == itemType).ToList();
		}
	}
}
