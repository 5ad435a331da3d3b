/*
 * Item reward keyed by m_id. Apply adds value items through TryAdd, ForceApply adds them through
 * Add, and GetShotPrice reports them as a price holding one ItemModel.
 */
using President.Models.Defs;

namespace President.Models
{
	[SubClass(RewardType.ITEM)]
	public class ItemReward : Reward
	{
		public ItemReward()
		{
		}

		public ItemReward(ItemDef item, int count)
		{
			this.item = item;
			value = count;
		}

		public override RewardType type { get { return RewardType.ITEM; } }

		public ItemDef item
		{
			get { return Def<ItemDef>.SafeGet(m_id); }
			// A null item stores id 0, and reading item then resolves that id.
			set { m_id = value != null ? value.id : 0; }
		}

		/// <summary>
		/// Only as many items as the user's storage has room for.
		/// </summary>
		public override void Apply(UserModel user)
		{
			// The count is cast from value to uint.
			user.items.TryAdd(item, (uint)value);
			user.SetDirty();
		}

		public override void ForceApply(UserModel user)
		{
			// Uses Add where Apply uses TryAdd.
			user.items.Add(item, (uint)value);
			user.SetDirty();
		}

		public override SpriteRepresentation GetIcon()
		{
			return item != null ? item.icon : null;
		}

		public override string GetRewardName()
		{
			return item != null ? item.name : string.Empty;
		}

		protected override PriceModel GetShotPrice()
		{
			var price = new PriceModel();
			price.items.Add(new ItemModel(item, value));
			return price;
		}
	}
}
