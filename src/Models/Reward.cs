using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// Something a user is given: coins, gold, points, items, buildings, a staff member or a
	/// picture. The "type" field of the saved data picks the subclass; "value" is the amount and
	/// "id" names the item, building, staff or picture.
	/// </summary>
	[SuperClass(typeof(RewardType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class Reward
	{
		[SerializableField("value"), Optional]
		protected XorInt m_value;

		[SerializableField("id"), Optional]
		protected XorInt m_id;

		public abstract RewardType type { get; }

		public int value
		{
			get { return m_value; }
			set { m_value = value; }
		}

		/// <summary>
		/// Gives the reward to the user, as far as the user has room for it.
		/// </summary>
		public abstract void Apply(UserModel user);

		/// <summary>
		/// Gives the reward to the user even beyond the room the user has.
		/// </summary>
		public virtual void ForceApply(UserModel user)
		{
			Apply(user);
		}

		/// <summary>
		/// How much of the reward the user gets.
		/// </summary>
		public virtual int GetAmount(UserModel user)
		{
			return value;
		}

		public abstract SpriteRepresentation GetIcon();

		public abstract string GetRewardName();

		/// <summary>
		/// Lets the reward fly from the given place into the user's counters.
		/// </summary>
		public void RequestStar(Transform from, Vector3 offset)
		{
			var price = GetShotPrice();
			if (price != null && from != null)
			{
				Singleton<CollectCoinEffect>.I.Shot(from.position + offset, price);
			}
		}

		/// <summary>
		/// The reward as the price the collect effect shows; null for one it does not show.
		/// </summary>
		protected virtual PriceModel GetShotPrice()
		{
			return null;
		}

		public override string ToString()
		{
			return string.Format("{0}({1}x{2})", type, m_id, m_value);
		}
	}
}
