/*
 * Counts how many of one configured item the user holds and compares that count against value as
 * the target.
 */
using System;

using C = Message.Common_msg;
using SystemString = System.String;

namespace President.Models
{
	[SubClass(ConditionType.ITEM)][StaticSerializable]
	public partial class ItemCondition : TargetUserCondtion
	{
		[SerializableField("itemId")]
		protected Def<Defs.ItemDef>.Ref m_item;

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			ItemModel item = user.items.Get(this.m_item.Value);
			// An item the user lacks counts as 0.
			return item != null ? item.count : 0;
		}
	}
}
