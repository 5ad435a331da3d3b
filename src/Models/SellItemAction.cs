using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Sells items of the user for their sale coins.
	/// </summary>
	[PresidentAction(ActionType.User_sellItem)]
	[MultiPlayAction(false)]
	public class SellItemAction : PresidentAction
	{
		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;
		[SerializableField("count")]
		protected int m_count;
		[SerializableField("coin", "売却で得たコイン")]
		protected int m_coin;

		public SellItemAction()
		{
		}

		public SellItemAction(ItemModel item, int count)
		{
			m_item = item.item.Reference;
			m_count = count;
			m_coin = item.item.saleCoin * count;
		}

		/// <summary>
		/// The items go and the coins come in prepare, for a manageable user only.
		/// </summary>
		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user))
			{
				user.items.Sub(m_item.Value, (uint)m_count);
				user.coin += m_coin;
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			user.SetDirty();
			return true;
		}
	}

	internal static class SellItemActionExtensions
	{
		public static SellItemAction SellItem(this IHasUserExecutor user, ItemModel item, int count)
		{
			return user.Execute(new SellItemAction(item, count));
		}
	}
}
